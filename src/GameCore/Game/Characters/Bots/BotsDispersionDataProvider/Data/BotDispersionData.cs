/*
 * One JSON row holding a games-count threshold and its dispersion percent.
 */
namespace GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Data {
	public class BotDispersionData {
		public  BotDispersionData() {
		}
		public int GamesCount { get; set; }
		public int DispersionPercent { get; set; }
	}
}
