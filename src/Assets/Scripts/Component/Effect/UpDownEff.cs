/*
 * Moves its object up and down between the initial local y plus and minus a set range, at a fixed
 * speed per second. Intial sets the range, speed and direction, and offsets the current position
 * once. Update then steps the position each frame and flips the direction at either bound. Without
 * a call to Intial, the defaults are a speed of 100, a range of 100 and upward motion from (0, 0).
 */
using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
	public class UpDownEff:MonoBehaviour
	{
		private float _yShift;
		private Vector2 _intialLocalPosition = new Vector2(0f, 0f);
		private float _ySpeed = 100f;
		private float _yShiftSet = 100f;
		private int _yShiftDirection = 1;

		void Start()
		{
		}

		public void Intial(Vector2 intialLocalPosition, float ySpeed, float yShiftSet, float yShift, int yShiftDirection)
		{
			_intialLocalPosition = intialLocalPosition;
			_ySpeed = ySpeed;
			_yShiftSet = yShiftSet;
			_yShift = yShift;
			_yShiftDirection = yShiftDirection;
			// Any direction other than 1 or -1 falls back to 1, since Update moves only for those
			// two values.
			if (_yShiftDirection != -1 && _yShiftDirection != 1)
			{
				_yShiftDirection = 1;
			}
			Vector3 localPositionValue = gameObject.transform.localPosition;
			localPositionValue.Set(gameObject.transform.localPosition.x,
				gameObject.transform.localPosition.y + _yShift,
				gameObject.transform.localPosition.z);
			gameObject.transform.localPosition = localPositionValue;
		}

		void Update()
		{
			if (_yShiftDirection == 1)
			{
				// The bound is checked before the step, so y can pass it by up to one frame's
				// step; at speed 100 and 60 fps that is about 1.7 units.
				if (gameObject.transform.localPosition.y < _intialLocalPosition.y + _yShiftSet)
				{
					gameObject.transform.localPosition = new Vector3(
						gameObject.transform.localPosition.x,
						gameObject.transform.localPosition.y + _ySpeed * Time.deltaTime,
						gameObject.transform.localPosition.z);
				}
				else
				{
					_yShiftDirection = -_yShiftDirection;
				}
			}
			else if (_yShiftDirection == -1)
			{
				if (gameObject.transform.localPosition.y > _intialLocalPosition.y - _yShiftSet)
				{
					gameObject.transform.localPosition = new Vector3(
						gameObject.transform.localPosition.x,
						gameObject.transform.localPosition.y - _ySpeed * Time.deltaTime,
						gameObject.transform.localPosition.z);
				}
				else
				{
					_yShiftDirection = -_yShiftDirection;
				}
			}
		}
	}
}
