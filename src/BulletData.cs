/*
 * Plain settings for one bullet type: behaviour flags, visuals and particles, damage and motion
 * values, optional missile, beam, stasis and support sub-settings, and the sounds played at the
 * muzzle and on hit. BulletSoundData groups one sound with its volume, pitch and replay options.
 */
using UnityEngine;

public class BulletSoundData {
	public SeAudioData seData;
	public float volume;
	public float pitch;
	public bool killOld;
	public bool timePitch = true;
	public float timePitchRate = 1f;
}

public class BulletData {
	public bool isBreak = true;
	public float shakeStrength = 0.3f;
	public bool isOwnerTracking;
	public bool changeParticleColor = true;
	public bool keepPosY;
	public bool playerBullet;
	public bool breakBullet;
	public bool isFlush;
	public bool isHitFlush;
	public Vector3 trailPos = Vector3.zero;
	public Vector3 blastPos = Vector3.zero;

	public GameObject prefab;
	public Material material;

	public ParticleData particle;
	public ParticleData trailParticle;
	public ParticleData blastParticle;

	public int damage = 1;
	public float speed = 70f;
	public float rotateSpeed;
	public DimensionType rotateDimention = DimensionType.Z;
	public float rotateSpeedAddRandom = -1f;
	public float limitSecond = -1f;
	public float limitDistance = 100f;

	public MissileData missileData;
	public BeamData beamData;
	public StasisData stasisData;

	public BulletSoundData muzzleSound;
	public BulletSoundData hitSound;

	public SupportData supportData;
}
