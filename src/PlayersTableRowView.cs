/*
 * Fills one row of a players table with a name and kill, death and assist counts, and tints the
 * row's four cell images.
 */
using GameCore.Game.Characters.Containers.Interfaces;
using UnityEngine;
using UnityEngine.UI;

public class PlayersTableRowView : MonoBehaviour
{
	[SerializeField] private Text _playerNameText;
	[SerializeField] private Text _playerKillsText;
	[SerializeField] private Text _playerDeathsText;
	[SerializeField] private Text _playerAssistsText;

	[SerializeField] private Image _playerNameImage;
	[SerializeField] private Image _playerKillsImage;
	[SerializeField] private Image _playerDeathsImage;
	[SerializeField] private Image _playerAssistsImage;

	/// <summary>
	/// The values are written as text once, so later changes to the statistics need another call.
	/// </summary>
	public void SetData(string nickName, IStatisticContainer statisticContainer)
	{
		_playerNameText.text = nickName;

		_playerKillsText.text = statisticContainer.Kills.ToString();
		_playerDeathsText.text = statisticContainer.Deaths.ToString();
		_playerAssistsText.text = statisticContainer.Assists.ToString();

		// Moving the row to the end means rows end up in the order in which SetData was called.
		transform.SetAsLastSibling();
	}

	public void SetColor(Color color)
	{
		_playerNameImage.color = color;
		_playerKillsImage.color = color;
		_playerDeathsImage.color = color;
		_playerAssistsImage.color = color;
	}
}
