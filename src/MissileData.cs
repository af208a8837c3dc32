/// <summary>
/// Settings MissileAttachment reads for turning, speed bonus and how and when a missile picks
/// targets.
/// </summary>
public class MissileData
{
    public float rotateSpeed = 10f;
    public float rotateUpSpeed = 10f;
    public float targetingUpSpeed;
    public float targetingLimitSpeed;
    public bool isInitResetTarget;
    public bool isResetTarget;
    public bool isAlwaysNearTarget;
    public float nearTargetDistance;

    // 弾ターゲット
    public bool bulletTargetting;
}
