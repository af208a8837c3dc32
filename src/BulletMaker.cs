/*
 * Pools bullets by prefab. Init preloads one bullet for every muzzle prefab, then Reset runs every
 * bullet through Die, which hands it back through DieBullet. CreateBullet reuses a dead bullet
 * whose last data used the same prefab, or else instantiates one. StartBullet then activates it
 * under the Alive stage and registers it for updates, adding enemy bullets to the live list that
 * missiles target. DieBullet reverses each of those steps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BulletMaker : MonoBehaviour
{
    protected Transform _stage;
    protected Transform _pool;

    protected List<BulletController> _allBulletList = new List<BulletController>();
    protected List<BulletController> _deadBulletList = new List<BulletController>();
    protected List<BulletController> _liveEnemyBulletList = new List<BulletController>();
    public List<BulletController> LiveEnemyBullets {  get { return _liveEnemyBulletList; } }

    public void Init()
    {
        _stage = transform.Find("Alive");
        _pool = transform.Find("Dead");

        // 全マズル分事前ロード
        foreach (GameObject prefab in MainController.Instance.MuzzleManager.AllPrefabList)
        {
            BulletData data = new BulletData();
            data.prefab = prefab;
            // Preloading sets initCreate to skip the IsPlay check and passes a null muzzle, so no
            // muzzle count changes.
            CreateBullet(null, data, Vector3.zero, Vector2.zero, null, true);
        }

        // Each bullet's Die calls DieBullet, which refills the dead list cleared here.
        Reset();
    }

    public void Reset()
    {
        _deadBulletList.Clear();
        _liveEnemyBulletList.Clear();
        foreach (BulletController bullet in _allBulletList)
        {
            bullet.Reset();
        }
    }

    public void CreateBullet(MuzzleController muzzle, BulletData bulletData, Vector3 pos, Vector3 angle, 
        EnemyController ownerEnemy, bool initCreate = false)
    {
        if (initCreate == false && MainController.Instance.IsPlay == false)
        {
            return;
        }

        // 使いまわし確認
        BulletController bullet = null;
        // The first dead bullet with the same prefab is reused, whatever the rest of its old data
        // was.
        foreach (BulletController findBullet in _deadBulletList)
        {
            if (findBullet.BulletData.prefab == bulletData.prefab)
            {
                bullet = findBullet;
                break;
            }
        }
        if (bullet != null)
        {
            _deadBulletList.Remove(bullet);
            StartBullet(muzzle, bulletData, pos, angle, bullet, ownerEnemy);
            return;
        }

        // なくても新規作成
        GameObject obj = GameObject.Instantiate(bulletData.prefab);
        BulletController component = obj.GetComponent<BulletController>();

        // The maker is only a temporary parent; StartBullet moves the bullet to the stage.
        obj.transform.parent = transform;
        component.Init();
        
        StartBullet(muzzle, bulletData, pos, angle, component, ownerEnemy);
        // Only new instances are added, so each bullet appears in the all list once.
        _allBulletList.Add(component);
    }

    protected void StartBullet(MuzzleController muzzle, BulletData bulletData, Vector3 pos, Vector3 angle, 
        BulletController bullet, EnemyController ownerEnemy)
    {
        bullet.gameObject.SetActive(true);
        bullet.transform.parent = _stage;
        bullet.StartRun(this, muzzle, pos, angle, bulletData, ownerEnemy);
        if(bulletData.playerBullet == false)
        {
            _liveEnemyBulletList.Add(bullet);
        }
        UpdateManager.AddUpdatable(bullet);
    }

    public void DieBullet(BulletController bullet)
    {
        bullet.gameObject.SetActive(false);
        bullet.transform.parent = _pool;
        _liveEnemyBulletList.Remove(bullet);
        _deadBulletList.Add(bullet);
        UpdateManager.RemoveUpdatable(bullet);
    }
}
