/*
 * Holds one death-area step's settings, read from JSON. TargetRadius is used as a fraction of the
 * starting diameter.
 */
namespace GameCore.Game.DeathArea.Data {
    public class DeathAreaStepData {
        public DeathAreaStepData() {
        }
        public int StepIndex { get; set; }
        public float DecreaseTime { get; set; }
        public float TargetRadius { get; set; }
        public float DelayBefore { get; set; }
        public float DelayAfter { get; set; }
        public float Damage { get; set; }
    }
}
