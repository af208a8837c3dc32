/*
 * Holds the single scene-wide instance. Awake finds every manager among its children, and Start
 * initialises them in a fixed order, passing the save data to those that take it. Each frame it
 * reads input first, then sets game time from how far the player moved. Time runs only while the
 * player is touching and moving, and it stops when obstacle correction leaves the player where
 * they were. Lifting or placing a finger toggles pause and the in-game UI. BeginGame, GameOver,
 * ContinueGame and ResetGame set the play flags and pass the call on to the managers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム全体の統括。シーンのルートにいて、各マネージャを初期化し、プレイの状態を持つ
/// </summary>
public class MainController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other scripts reach the managers through it, so it is null until this Awake
	/// has run.
	/// </summary>
	public static MainController Instance;

	protected bool _isPlay;
	protected bool _isBegin;
	protected bool _isPause;
	/// <summary>
	/// Zero whenever play is off; otherwise the input's MoveRate, from 0 to 1.
	/// </summary>
	protected float _timeScale;
	[SerializeField] protected Rect _bgRect;

	#region PROPERTIES
	public bool IsTraining { get; set; }
	public bool IsPlay { get { return _isPlay; } }
	public bool IsBegin { get { return _isBegin; } }
	public bool IsPause { get { return _isPause; } }
	// ゲーム内の時間の進む速さ（プレイヤーが止まると0）
	public float TimeScale { get { return _timeScale; } }

	public PlayerController CurPlayer { get { return PlayerMaker.CurPlayer; } }
	/// <summary>
	/// Needs a current player; Update reads it only while playing.
	/// </summary>
	public Vector3 PlayerPos { get { return CurPlayer.transform.position; } }
	// 地面の範囲（xが横、yがz）
	public Rect BgRect { get { return _bgRect; } }
	public List<EnemyController> LiveEnemies { get { return EnemyMaker.LiveEnemies; } }
	public List<BulletController> LiveEnemyBullets { get { return Bullet.LiveEnemyBullets; } }

	public SaveManager SaveManager { get; protected set; }
	public SoundMaker SoundMaker { get; protected set; }
	public ScoreManager Score { get; protected set; }
	public InputManager Input { get; protected set; }
	public UITextMaker UITextMaker { get; protected set; }
	public UIColor UIColor { get; protected set; }
	public PlayerMaker PlayerMaker { get; protected set; }
	public EnemyMaker EnemyMaker { get; protected set; }
	public BulletMaker Bullet { get; protected set; }
	public MuzzleDataManager MuzzleManager { get; protected set; }
	public MaterialManager MaterialManager { get; protected set; }
	public ParticleManager Particle { get; protected set; }
	public PowerMaker PowerMaker { get; protected set; }
	public ItemManager ItemManager { get; protected set; }
	public CameraController MainCamera { get; protected set; }
	public Light Light { get; protected set; }
	public Pursuer Pursuer { get; protected set; }
	public YardLineController yardLine { get; protected set; }
	public IngameUIController InGameUI { get; protected set; }
	public StoreBord StoreBord { get; protected set; }
	public DialogController Dialog { get; protected set; }
	public IndicatorController Indicator { get; protected set; }
	public BuyDataManager Buy { get; protected set; }
	public RankingManager Ranking { get; protected set; }
	public RateUsManager RateUsManager { get; protected set; }
	public SnsManager SnsManager { get; protected set; }
	public AdsManager Ads { get; protected set; }
	public AnalyticsData AnalyticsData { get; protected set; }
	public Notify Notify { get; protected set; }
	public BonusController Bonus { get; protected set; }
	public TheaterController Theater { get; protected set; }
	public HitTestManager HitTest { get; protected set; }
	public GuidController Guid { get; protected set; }
	public OutGameController OutGame { get; protected set; }
	public CityMaker CityMaker { get; protected set; }
	public FontManager Font { get; protected set; }
	#endregion

	// 各マネージャを探すだけ（HitObjectなどがStartで登録しにくる）
	void Awake()
	{
		Instance = this;
		SaveManager = Find<SaveManager>();
		SoundMaker = Find<SoundMaker>();
		Score = Find<ScoreManager>();
		Input = Find<InputManager>();
		UITextMaker = Find<UITextMaker>();
		UIColor = Find<UIColor>();
		PlayerMaker = Find<PlayerMaker>();
		EnemyMaker = Find<EnemyMaker>();
		Bullet = Find<BulletMaker>();
		MuzzleManager = Find<MuzzleDataManager>();
		MaterialManager = Find<MaterialManager>();
		Particle = Find<ParticleManager>();
		PowerMaker = Find<PowerMaker>();
		ItemManager = Find<ItemManager>();
		MainCamera = Find<CameraController>();
		Light = Find<Light>();
		Pursuer = Find<Pursuer>();
		yardLine = Find<YardLineController>();
		InGameUI = Find<IngameUIController>();
		StoreBord = Find<StoreBord>();
		Dialog = Find<DialogController>();
		Indicator = Find<IndicatorController>();
		Buy = Find<BuyDataManager>();
		Ranking = Find<RankingManager>();
		RateUsManager = Find<RateUsManager>();
		SnsManager = Find<SnsManager>();
		Ads = Find<AdsManager>();
		AnalyticsData = Find<AnalyticsData>();
		Notify = Find<Notify>();
		Bonus = Find<BonusController>();
		Theater = Find<TheaterController>();
		HitTest = Find<HitTestManager>();
		Guid = Find<GuidController>();
		OutGame = Find<OutGameController>();
		CityMaker = Find<CityMaker>();
		Font = Find<FontManager>();
	}

	// ほかのStartのあとに全部を初期化する
	void Start()
	{

		// セーブデータを読み込む（なければ最初の起動なのでトレーニング）
		MainSaveData loadData = SaveManager.LoadAll();
		IsTraining = !SaveManager.HasSaveData();

		Font.Init();
		AnalyticsData.Init(loadData);
		Score.Init(loadData);
		Input.Init(loadData);
		SoundMaker.Init(loadData);
		Particle.Init();
		MuzzleManager.Init();
		UITextMaker.Init();
		Dialog.Init();
		Light.Init();
		HitTest.Init();
		Buy.Init(loadData);
		MainCamera.Init();
		ItemManager.Init();
		PowerMaker.Init();
		PlayerMaker.Init(loadData);
		CityMaker.Init();
		Bullet.Init();
		EnemyMaker.Init();
		yardLine.Init();
		Pursuer.Init();
		InGameUI.Init(loadData);
		StoreBord.Init();
		Ranking.Init();
		RateUsManager.Init(loadData);
		SnsManager.Init(loadData);
		Ads.Init();
		Notify.Init();
		Bonus.Init(loadData);
		Theater.Init(loadData);
		Guid.Init();
		OutGame.Init(loadData);

		// タイトルが終わったら操作できる
		OutGame.InitRun(loadData, () => {
			_isPlay = true;
			Guid.Reset();
		});
	}

	protected T Find<T>() where T : Component
	{
		// Passing true also finds managers on inactive objects; if there are several, the first
		// one found is used.
		return GetComponentInChildren<T>(true);
	}

	void Update()
	{
		// Sampled before input moves the player, so the check at the end can see whether anything
		// changed this frame.
		Vector3 oldPos = _isPlay ? PlayerPos : Vector3.zero;
		// Input runs even while play is off, so the touch state and the last position stay
		// current.
		Input.OrgUpdate();
		if (!_isPlay) {
			_timeScale = 0;
			return;
		}

		// プレイヤーが動いている間だけ時間が進む
		_timeScale = Input.MoveRate;

		// 入力を止めている間（ストアやダイアログ）は切り替えない
		bool isPause = !Input.IsTouching;
		// Lifting the finger pauses and shows the UI, and touching again hides it. While
		// InputPermit is false the state is frozen, for example during the gacha unlock drop.
		if (isPause != _isPause && Input.InputPermit) {
			_isPause = isPause;
			MainCamera.PauseMove(isPause);
			if (isPause) {
				// Passes true while the START line has not yet been crossed.
				InGameUI.StartRun(!_isBegin);
			} else {
				InGameUI.Hide();
			}
		}

		Pursuer.OrgUpdate();

		// 障害物との当たり判定
		foreach (HitObject obj in HitTest.AttentionList) {
			// Each obstacle in the list pushes the player back, correcting this frame's move after
			// input has applied it.
			HitTest.SetPlayerFixPos(CurPlayer, obj);
		}
		// 障害物や地面の端で動けなければ時間も止まる
		if (PlayerPos == oldPos) {
			// Unity's Vector3 == allows a small tolerance, so a near-zero net shift also stops
			// time.
			_timeScale = 0;
		}
	}

	public void AddHitObj(HitObject obj)
	{
		HitTest.AddObject(obj);
	}

	public void CreateBullet(MuzzleController muzzle, BulletData bulletData, Vector3 pos, Vector3 angle, EnemyController ownerEnemy)
	{
		Bullet.CreateBullet(muzzle, bulletData, pos, angle, ownerEnemy);
	}

	public void CameraShake(float strength)
	{
		MainCamera.Shake(strength);
	}

	public void PlayButtonSE()
	{
		SoundMaker.PlaySE(SoundMaker.seShortageCoin, 0.5f);
	}

	/// <summary>
	/// STARTラインを越えた
	/// </summary>
	public void BeginGame()
	{
		_isBegin = true;
		PlayerMaker.BeginGame();
		Bonus.BeginGame();
		Theater.BeginGame();
	}

	/// <summary>
	/// 現在のプレイヤーがやられた
	/// </summary>
	public void GameOver()
	{
		// Returns early when play is already over, so the score report and the save happen once
		// per game over.
		if (!_isPlay) {
			return;
		}
		_isPlay = false;
		_isPause = false;
		_timeScale = 0;

		MainCamera.GameOver(1);
		Guid.GameOver();
		Score.GameOver();
		Ranking.ReportScore(Score.Score);
		SaveManager.SaveAll();
		OutGame.StartRun();
	}

	/// <summary>
	/// コンティニューして同じプレイを続ける
	/// </summary>
	public void ContinueGame()
	{
		// Score, enemies, player and items are not reset here; only bullets and the camera are.
		Bullet.Reset();
		MainCamera.Reset(true);
		_isPlay = true;
	}

	/// <summary>
	/// 次のプレイのために全部もとに戻す
	/// </summary>
	public void ResetGame()
	{
		_isBegin = false;
		_isPause = false;

		Score.Reset();
		Bullet.Reset();
		EnemyMaker.Reset();
		PlayerMaker.Reset();
		MainCamera.Reset();
		yardLine.Reset();
		CityMaker.Reset();
		Guid.Reset();
		Pursuer.Reset();
		Light.Reset();
		Bonus.Reset();
		Theater.Reset();
		OutGame.Reset();
		// Set true directly, without waiting for the title callback, so play resumes as soon as
		// the managers have reset.
		_isPlay = true;
	}
}
