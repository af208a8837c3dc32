/*
 * Turns a held mouse button or touch into player movement on each OrgUpdate. The drag since the
 * last frame, scaled by screen width and slide level, moves the current player on x and z, capped
 * at MAX_SPEED per second. MoveRate reports how much of that cap was used, and MainController uses
 * it as the game time scale. The first frame of a touch only records the position. Movement is
 * skipped while input is blocked, play is off or there is no player. Each axis can be locked on
 * its own, and x is kept within the ground rect.
 */
using UnityEngine;

/// <summary>
/// 入力管理。指のスライドで現在のプレイヤーを地面の上（x, z）で動かす
/// </summary>
public class InputManager : MonoBehaviour
{
	//画面の横幅いっぱいスライドしたときに動く距離（NORMAL）
	protected const float SLIDE_DISTANCE = 20f;
	//1秒で動ける最大距離（この速さで時間が等速で進む）
	protected const float MAX_SPEED = 15f;

	protected MainController _main;
	protected bool _inputPermit = true;
	protected bool _widthPermit = true;
	protected bool _heightPermit = true;
	protected SlideLevelType _slideLevelType;
	protected bool _isTouching;
	protected Vector3 _oldTouchPos;
	protected float _moveRate;

	//falseの間は動かせない
	public bool InputPermit {
		get { return _inputPermit; }
		set { _inputPermit = value; }
	}

	//横に動かせるか
	public bool WidthPermit {
		get { return _widthPermit; }
		set { _widthPermit = value; }
	}

	//縦に動かせるか
	public bool HeightPermit {
		get { return _heightPermit; }
		set { _heightPermit = value; }
	}

	public SlideLevelType SlideLevelType {
		get { return _slideLevelType; }
	}

	//指が触れているか
	public bool IsTouching {
		get { return _isTouching; }
	}

	//このフレームに動いた量（0～1、最大の速さで1）
	public float MoveRate {
		get { return _moveRate; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;
		_slideLevelType = loadData.slideLevelType;
	}

	/// <summary>
	/// スライドの強さを順に切り替える
	/// </summary>
	public void SwitchSlideLevel()
	{
		int count = System.Enum.GetValues(typeof(SlideLevelType)).Length;
		// Wraps from the last value back to the first; the cycle follows the enum's declaration
		// order.
		_slideLevelType = (SlideLevelType)(((int)_slideLevelType + 1) % count);
	}

	protected float GetSlideRate()
	{
		switch (_slideLevelType) {
		case SlideLevelType.FAST:
			return 1.5f;
		case SlideLevelType.SLOW:
			return 0.6f;
		}
		return 1f;
	}

	/// <summary>
	/// 毎フレーム呼ばれる。プレイ中だけプレイヤーを動かす
	/// </summary>
	public void OrgUpdate()
	{
		// Reset every frame so that any early return reports zero movement, which stops game time.
		_moveRate = 0;

		bool wasTouching = _isTouching;
		_isTouching = Input.GetMouseButton(0);
		if (!_isTouching) {
			return;
		}

		Vector3 touchPos = Input.mousePosition;
		Vector3 slide = touchPos - _oldTouchPos;
		// Stored even on blocked frames, so the player does not jump when input is allowed again.
		_oldTouchPos = touchPos;
		//触れた瞬間は位置を覚えるだけ
		if (!wasTouching || Input.GetMouseButtonDown(0)) {
			return;
		}

		PlayerController player = _main.CurPlayer;
		if (!_inputPermit || !_main.IsPlay || player == null) {
			return;
		}

		// Screen y becomes world z. At NORMAL on a 1000-pixel-wide screen, a 50-pixel drag gives
		// 50 * 20 / 1000 = 1 unit.
		Vector3 move = new Vector3(slide.x, 0, slide.y) * (SLIDE_DISTANCE * GetSlideRate() / Screen.width);
		if (!_widthPermit) {
			move.x = 0;
		}
		if (!_heightPermit) {
			move.z = 0;
		}

		// At 60 fps the cap is 15 / 60 = 0.25 units, so that 1-unit move is cut to 0.25 and
		// MoveRate becomes 1.
		float maxMove = MAX_SPEED * Time.deltaTime;
		if (move.magnitude > maxMove) {
			move = move.normalized * maxMove;
		}
		if (move.magnitude <= 0) {
			return;
		}
		_moveRate = move.magnitude / maxMove;

		//向き
		DirectionType direction;
		// When |x| equals |z|, the z axis decides the facing.
		if (Mathf.Abs(move.x) > Mathf.Abs(move.z)) {
			direction = (move.x > 0) ? DirectionType.RIGHT : DirectionType.LEFT;
		} else {
			direction = (move.z > 0) ? DirectionType.UP : DirectionType.DOWN;
		}
		if (player.Direction != direction) {
			player.SetDirection(direction);
		}

		//地面の幅からははみ出さない
		Vector3 pos = player.transform.position + move;
		Rect bgRect = _main.BgRect;
		// Only x is clamped; z is not limited here.
		pos.x = Mathf.Clamp(pos.x, bgRect.xMin, bgRect.xMax);
		player.transform.position = pos;
	}
}
