/*
 * Draws a screen-space nickname and health label for a world point. UpdatePosition projects the
 * point, raised by an offset that grows with distance, into screen pixels. It also shrinks the
 * label with distance and hides it behind the camera or past the maximum draw distance. UpdateHp
 * eases the shown health number toward the real value rather than jumping to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Decals.Views
{
	public class DecalView : MonoBehaviour
	{
		private const float LerpSmoothing = 10f;

		[SerializeField]
		private float _yOffset;
		[SerializeField]
		private float _increaseByDistance;
		[SerializeField]
		private float _decreaseSizeByDistance;
		[SerializeField]
		private GameObject _nicknameObject;
		[SerializeField]
		private GameObject _hpObject;
		[Space(10f)]
		[SerializeField]
		private Text _nicknameText;
		[SerializeField]
		private Text _hpText;
		[SerializeField]
		private Image _fillHpImage;

		private RectTransform _rectTransform;
		private Vector2 _startSizeDelta;

		private float _currentDecalHp;
		private float _maxDistanceForDraw;

		private void OnEnable()
		{
			// The rect transform and its initial size are cached once, on first enable, so size
			// scaling always starts from the original size instead of compounding.
			if (_rectTransform == null)
			{
				_rectTransform = transform as RectTransform;
				_startSizeDelta = _rectTransform.sizeDelta;
			}
		}

		public void SetNickname(string nickname)
		{
			_nicknameText.text = nickname;
		}

		public void SetVisibleHp(bool isVisible)
		{
			_hpObject.SetActive(isVisible);
		}

		public void SetVisibleNickname(bool isVisible)
		{
			_nicknameObject.SetActive(isVisible);
		}

		public void SetMaxDistanceForDraw(float distance)
		{
			_maxDistanceForDraw = distance;
		}

		public void UpdateHp(int hp, int maxHp)
		{
			// Each call moves the shown value a fraction 10*deltaTime toward hp. For example,
			// shown 0, hp 100 and deltaTime 0.02 give 20, displayed "20/100". The value starts at
			// 0, so a new decal counts up.
			if (Mathf.Round(_currentDecalHp) != hp)
			{
				_currentDecalHp = Mathf.Lerp(_currentDecalHp, hp, LerpSmoothing * Time.deltaTime);
				_hpText.text = $"{Mathf.Round(_currentDecalHp)}/{maxHp}";
			}
		}

		public void UpdatePosition(Vector3 position, float distance)
		{
			Plane cameraPlane = new Plane(Camera.main.transform.forward, Camera.main.transform.position);
			// Distance is scaled by fieldOfView/60: at 60 it is unchanged, and at 90 a distance of
			// 20 becomes 30. This scaled value also drives the max-distance check below.
			distance = distance * Camera.main.fieldOfView / 60;
			float yOffset = _yOffset + distance * _increaseByDistance;
			float offset = 1f - distance * _decreaseSizeByDistance;

			Vector3 objectPosition = Camera.main.WorldToViewportPoint(position + Vector3.up * yOffset);
			// Viewport coordinates run 0 to 1 and are multiplied by the screen size to get pixels.
			Vector2 uiPosition = new Vector2(objectPosition.x * Screen.width, Screen.height * objectPosition.y);

			_rectTransform.position = uiPosition;
			_rectTransform.sizeDelta = _startSizeDelta * offset;
			// GetSide is true for points in front of the camera. The controller keeps calling this
			// method on inactive decals, so a decal hidden here reappears once both conditions
			// hold again.
			gameObject.SetActive(cameraPlane.GetSide(position) && _maxDistanceForDraw >= distance);
		}
	}
}
