/*
 * Displays one selectable region row with its name, its latest ping and a button tinted by ping
 * quality. OnDestroy sets the _destroyed flag, which makes SetPing and SetInteractable return
 * early, so late calls such as pending ping results do nothing once the row is gone.
 */
using Network.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SelectRegionRowView : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private Button _selectButton;

        public CloudRegionCode Region { get; private set; }
        private string _regionName;
        private bool _destroyed;

        public void SetRegion(CloudRegionCode region)
        {
            Region = region;
            // The upper-cased name is cached so each ping update reuses the same label.
            _regionName = Region.ToString().ToUpper();
        }

        public void SetPing(int ping)
        {
            if (_destroyed)
            {
                return;
            }
            
            // Positive pings pick a tint by threshold: 120 ms is above 75 and at most 150, so it
            // gets yellow. Multiplying by 0.7 also scales the alpha. A ping of 0 or -1 changes
            // only the text and keeps the last tint, and other negative values change nothing.
            if (ping > 0)
            {
                if (ping <= 75)
                {
                    _selectButton.image.color = Color.green * .7f;
                }
                else if (ping <= 150)
                {
                    _selectButton.image.color = Color.yellow * .7f;
                }
                else
                {
                    _selectButton.image.color = Color.red * .7f;
                }
                _text.text = $"{_regionName}: {ping} ms.";
            }
            else if (ping == 0)
            {
                _text.text = $"{_regionName}: wait..";
            }
            else if (ping == -1)
            {
                _text.text = $"{_regionName}: unknow";
            }
        }

        public void SetInteractable(bool interactable)
        {
            if (_destroyed)
            {
                return;
            }
            
            _selectButton.interactable = interactable;
        }

        public void SetSelectCallback(global::System.Action onSelect)
        {
            // Clearing the listeners first keeps a single select callback, even when this is
            // called again on a reused row.
            _selectButton.onClick.RemoveAllListeners();
            _selectButton.onClick.AddListener(() => onSelect?.Invoke());
        }

        public void OnDestroy()
        {
            _destroyed = true;
        }
    }
}
