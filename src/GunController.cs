/*
 * Drives one gun: Configuration (player) or Configuration_Enemy (AI shooter) fills the stats and
 * calls LoadBullets, which builds hidden bullet templates as children; one of them must run before
 * any shot, since the shoot methods read the bullets array that only LoadBullets fills.
 * ShootCenter aims through the screen centre with a raycast, ShootTarget aims at a given point;
 * both clone every template, spend one round per clone and push it with a Rigidbody force.
 * ReloadEnd moves reserve rounds into the gun, where totalAmmo counts the rounds in the gun as
 * well as the reserve. Update keeps the audio source in step with the global game status and
 * redraws the aim line.
 */
using DorlaVio.Common;
using UnityEngine;

public class GunController : MonoBehaviour
{
    /// <summary>
    /// Force passed to AddForce once per fired clone.
    /// </summary>
    private int bulletSpeed = 2500;
    /// <summary>
    /// Raycast range in ShootCenter, and the aim distance along the ray when nothing is hit.
    /// </summary>
    private int bulletDistance = 150;

    public Constants.GunClass gunClass;
    public Constants.GunType gunType;
    public Constants.GunAnimationType animationType;
    [HideInInspector] public bool crouchShooting;//是否允许下蹲射击
    [HideInInspector] public AudioClip shootSound;//射击播放的音效
    [HideInInspector] public AudioClip reloadSound;//装弹时播放的音效
    [HideInInspector] public bool plusCrosshair;//加号的准心
    [HideInInspector] public bool allowZoom;//镜头的开火有开启鼠标右键放大的镜头
    [HideInInspector] public bool zoomMask;//放大是否有遮罩层
    [HideInInspector] public int magazineSize = 1;//弹夹中的容量
    [HideInInspector] public int damage = 20;//初始伤害
    [HideInInspector] public int accuracy = 100;//初始准确度
    [HideInInspector] public float reloadTime = 1f;//初始装填时间
    [HideInInspector] public int rof = 1;//初始射击率
    [HideInInspector] public float zoomFov = 50f;//放大后的视野
    [HideInInspector] public float damageRadius;//爆炸的半径
    [HideInInspector] public bool x2Damage;//伤害在普通伤害的基础上翻倍
    [HideInInspector] public Constants.Levels gunnerLevel;
    [HideInInspector] public int criticalRate;//爆头倍数
    public TransformSetting[] bulletSettings;
    public TransformSetting aimSetting;
    [HideInInspector] public Constants.DamageTarget damageTarget;//伤害目标

    /// <summary>
    /// Copied into each fired bullet's fromPosition.
    /// </summary>
    [HideInInspector] public Vector3 gunnerPosition = Vector3.zero;
    /// <summary>
    /// Chooses the player branch in ShootCenter (sound settings, trail width, shells) and is copied
    /// into each bullet's fromLayer; Configuration resets it to Player.
    /// </summary>
    [HideInInspector] public int gunnerLayer = (int)Constants.ObjectLayers.Player;//使用枪支的层

    /// <summary>
    /// Templates from LoadBullets; each shot clones every entry, so a gun with several settings
    /// fires several rounds per shot.
    /// </summary>
    private Transform[] bullets; //枪口位置
    private Transform gunShot; //枪射击效果 
    private Transform gunShell; //枪弹壳
    private LineRenderer aimTrail;//瞄准线
    /// <summary>
    /// Set by StartLookUp and cleared by StopLookUp; while true, Update redraws the aim line every
    /// frame.
    /// </summary>
    private bool trailRender; //是否现实瞄准线

    /// <summary>
    /// Rounds in the gun; totalAmmo below includes these, and both drop by one per fired clone.
    /// </summary>
    private int ammo;
    private int totalAmmo;
    /// <summary>
    /// Makes LoadBullets run once per gun.
    /// </summary>
    private bool bulletLoaded;

    private AudioSource audioSource;

    /// <summary>
    /// Children are found by name; the muzzle flash stays hidden until a shot shows it, and a
    /// missing GunShell child means no shells are dropped.
    /// </summary>
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        var nodeGun = transform;
        gunShot = nodeGun.FindChild("GunShots");
        if (gunShot)
        {
            gunShot.gameObject.SetActive(false);
        }
        gunShell = nodeGun.FindChild("GunShell");
    }

    /// <summary>
    /// Pause only acts while a sound plays; Play calls UnPause whenever nothing is playing; Lose or
    /// Win stops any sound.
    /// </summary>
    void Update()
    {
        if (trailRender)
        {
            DrawLookUpLine();
        }
        //处理暂停与继续时声音的问题
        if (Global.GAME_STATUS == Constants.GameStatus.Pause && audioSource.isPlaying)
        {
            audioSource.Pause();
        }
        else if (Global.GAME_STATUS == Constants.GameStatus.Play && !audioSource.isPlaying)
        {
            audioSource.UnPause();
        }
        else if (Global.GAME_STATUS == Constants.GameStatus.Lose || Global.GAME_STATUS == Constants.GameStatus.Win)
        {
            if (audioSource.isPlaying) audioSource.Stop();
        }
    }

    /// <summary>
    /// Because of bulletLoaded, a second configuration call keeps the templates and the target set
    /// the first time. Each template is inactive, parented to the gun and placed from its setting's
    /// local position, Euler rotation and scale; the shoot methods copy its world position and
    /// rotation.
    /// </summary>
    private void LoadBullets(Constants.DamageTarget target)
    {
        if (bulletLoaded) return;
        bullets = new Transform[bulletSettings.Length];
        for (int i = 0; i < bulletSettings.Length; i++)
        {
            Transform bullet = Instantiate(bulletSettings[i].prefab, Vector3.zero, Quaternion.identity) as Transform;
            bullet.gameObject.SetActive(false);
            bullet.parent = transform;
            bullet.localPosition = bulletSettings[i].position;
            bullet.localRotation = Quaternion.Euler(bulletSettings[i].rotation);
            bullet.localScale = bulletSettings[i].scale;
            Bullet bulletComp = bullet.GetComponent<Bullet>();
            bulletComp.target = target;  //不同的伤害目标
            bullets[i] = bullet;
        }
        bulletLoaded = true;
    }

    /// <summary>
    /// 调用枪相关的配置 根据枪的类型的不同 
    /// </summary>
    /// <param name="target"></param>
    public void Configuration(Constants.DamageTarget target)
    {
        int clipSize = (int)Global.GetGunPropertyValue(gunType, Constants.GunProperty.ClipSize);
        int damage = (int)Global.GetGunPropertyValue(gunType, Constants.GunProperty.Damage);
        float reload = (float)Global.GetGunPropertyValue(gunType, Constants.GunProperty.Reload);
        int rof = (int)Global.GetGunPropertyValue(gunType, Constants.GunProperty.ROF);
        int acc = (int)Global.GetGunPropertyValue(gunType, Constants.GunProperty.Accuracy);
        int critical = (int)Global.GetGunPropertyValue(gunType, Constants.GunProperty.Critical);

        // RPG gets no critical multiplier whatever the table holds.
        if (gunType == Constants.GunType.RPG) critical = 0;

        magazineSize = clipSize;
        this.damage = damage;
        reloadTime = reload;
        this.rof = rof;
        accuracy = acc;
        criticalRate = critical;

        gunnerLayer = (int)Constants.ObjectLayers.Player;  //先前拿枪的只有玩家 玩家的Layer 为8

        LoadBullets(target); //预加载子弹

        //发射火箭弹的时候存在炮弹
        if (animationType == Constants.GunAnimationType.Launcher &&
            Global.GetInGunBullet(gunType) > 0)
        {
            var obj = transform.FindChild("Weapon_Launcher_Bullet");
            if (obj)
            {
                obj.gameObject.SetActive(true);
            }
        }
    }

    public void Configuration_Enemy(Constants.DamageTarget target)
    {
        // With int.MaxValue as magazine size, ReloadEnd moves the whole reserve into the gun: ammo
        // 5 and totalAmmo 40 give reserve 35 and refill 35.
        magazineSize = int.MaxValue;
        damage = Mathf.RoundToInt(Global.GetHumanDamageByLevel(gunnerLevel, gunType));
        reloadTime = Global.GetHumanReloadTimeByLevel(gunnerLevel, gunType);
        rof = Global.GetHumanROFByLevel(gunnerLevel, gunType);
        accuracy = Global.GetHumanAccuracyByLevel(gunnerLevel, gunType);
        // Target Enemy means the shooter is a squadmate.
        if (target == Constants.DamageTarget.Enemy)
        {
            gunnerLayer = (int)Constants.ObjectLayers.Squad; //怪兽的Layer为13
            int[] accs = Global.GetAccuracyArray(gunType); //Layer没有人时使用时 精准度是最高的
            // Squadmates, who aim at enemies, take the last entry of the accuracy table.
            accuracy = accs[accs.Length - 1];
        }
        else
        {
            gunnerLayer = (int)Constants.ObjectLayers.Enemy; //玩家所受伤害的Layer为9
        }
        // Stored for ShootTarget, which writes it onto every clone.
        damageTarget = target;
        LoadBullets(target);

        // The aim line is built only when aimSetting has a prefab; it stays inactive until
        // StartLookUp, and Configuration never builds one.
        if (aimSetting != null && aimSetting.prefab != null)
        {
            Transform aim = Instantiate(aimSetting.prefab, Vector3.zero, Quaternion.identity) as Transform;
            aim.gameObject.SetActive(false);
            aim.parent = transform;
            aim.localPosition = aimSetting.position;
            aim.localRotation = Quaternion.Euler(aimSetting.rotation);
            aim.localScale = aimSetting.scale;
            aimTrail = aim.GetComponent<LineRenderer>();
        }
    }

    //画瞄准线
    private void DrawLookUpLine()
    {
        if (aimTrail != null)
        {
            aimTrail.SetPosition(0, aimTrail.transform.position);
            // The line runs 50 units along the aim object's own forward axis, not toward any
            // target.
            aimTrail.SetPosition(1, aimTrail.transform.position + aimTrail.transform.forward * 50);
        }
    }

    //开始瞄准
    public void StartLookUp()
    {
        // Without an aim line this and StopLookUp do nothing, so trailRender stays false.
        if (aimTrail == null) return;
        trailRender = true;
        aimTrail.gameObject.SetActive(true); //画出瞄准线
    }

    //停止瞄准
    public void StopLookUp()
    {
        if (aimTrail == null) return;
        trailRender = false;
        aimTrail.gameObject.SetActive(false);
    }

    /// <summary>
    /// 射击（AI与玩家的射击中心）
    /// </summary>
    public void ShootCenter()
    {
        if (bullets.Length <= 0)
        {
            Debug.LogWarning("Missing bullet configurations");
            return;
        }

        // A negative count is clamped to zero and nothing fires or sounds.
        if (ammo <= 0)
        {
            ammo = 0;
            return;
        }

        if (gunnerLayer == (int)Constants.ObjectLayers.Player) //玩家的属性
        {
            audioSource.clip = shootSound;
            audioSource.pitch = UnityEngine.Random.Range(0.96f * Time.timeScale, 1.0f * Time.timeScale);
            audioSource.pitch = 1.0f * Time.timeScale;
            audioSource.spatialBlend = 0;
            audioSource.panStereo = 0;
            audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
            audioSource.PlayOneShot(audioSource.clip, 0.9f / audioSource.volume);
        }
        else
        {
            // Non-player shooters play the clip through Global instead of the tuned PlayOneShot
            // above.
            Global.PlayAudioClip(audioSource, shootSound, true);
        }          

        if (gunShot != null)
        {
            gunShot.gameObject.SetActive(true);
        }

        // The visible launcher round is hidden before the clones fly.
        if (animationType == Constants.GunAnimationType.Launcher)
        {
            var obj = transform.FindChild("Weapon_Launcher_Bullet");
            if (obj)
            {
                obj.gameObject.SetActive(false);  //发射时消除枪里的炮弹显示
            }
        }

        Camera mainCamera = Camera.main;
        foreach (var t in bullets)
        {
            // Ammo is checked per template: with 3 templates and 2 rounds left, 2 clones fire,
            // then the method returns, which also skips that iteration's shell.
            if (ammo <= 0)
            {
                ammo = 0;
                return;
            }

            ammo--;
            totalAmmo--;
            // The clone starts at the template's world pose and is detached so it no longer
            // follows the gun.
            Transform bulletObj = Instantiate(t, t.position, t.rotation) as Transform;
            bulletObj.gameObject.SetActive(true);
            bulletObj.parent = null;
            Vector3 v3Look;
            // Viewport (0.5, 0.5) is the screen centre; a fresh ray from the main camera is cast
            // for each clone.
            Vector3 v3Screen = new Vector3(0.5f, 0.5f, 0f);
            Ray ray = mainCamera.ViewportPointToRay(v3Screen);
            RaycastHit hit;
            int layerMask = Constants.BulletCollisionLayerMask;
            // A hit on BulletCollisionLayerMask within bulletDistance becomes the aim point;
            // otherwise the point 150 units along the ray is used.
            if (Physics.Raycast(ray, out hit,bulletDistance, layerMask))  //5.6
            {
                v3Look = hit.point;
            }
            else
            {
                v3Look = ray.GetPoint(bulletDistance); //5.6的射线射不中目标的时候 子弹飞 150的距离
            }
            // Spread: a random point in the unit sphere scaled by tan(1/accuracy) times the
            // gun-to-aim distance, so accuracy sets a cone of about 1/accuracy radians; with
            // accuracy 100 and an aim point 150 units away the offset is at most about 1.5 units.
            Vector3 offset = UnityEngine.Random.insideUnitSphere *Mathf.Tan(1f / accuracy) * Vector3.Magnitude(transform.position - v3Look);
            Vector3 lookPos = offset + v3Look;
            bulletObj.LookAt(lookPos);
            Bullet bullet = bulletObj.GetComponent<Bullet>();
            // x2Damage doubles the configured damage on each clone.
            if (x2Damage)
            {
                bullet.damage = damage * 2;
            }
            else
            {
                bullet.damage = damage;
            }
            // Critical rate reaches bullets only through this method; ShootTarget sends 0.
            bullet.criticalRate = criticalRate;
            bullet.fromLayer = gunnerLayer;
            bullet.fromPosition = gunnerPosition;
            bullet.gunClass = gunClass;
            bullet.damageRadius = damageRadius;

            // Only player shots get these trail widths.
            if (gunnerLayer == (int)Constants.ObjectLayers.Player)
            {
                TrailRenderer rend = bulletObj.GetComponent<TrailRenderer>();
                if (rend != null)
                {
                    rend.startWidth = 0.1f;
                    rend.endWidth = 0.05f;
                }
            }

            bulletObj.GetComponent<Rigidbody>().AddForce(bulletObj.forward * bulletSpeed);
            // Each clone is scheduled for destruction 3 seconds after firing.
            Destroy(bulletObj.gameObject, 3f);

            // One shell copy per fired clone, for the player only, detached and left in the world.
            if (gunShell != null && gunnerLayer == (int)Constants.ObjectLayers.Player) //发射后扔弹壳
            {
                Transform shellObj = Instantiate(gunShell, gunShell.position, gunShell.rotation) as Transform;
                shellObj.gameObject.SetActive(true);
                shellObj.parent = null;
            }
        }
    }

    /// <summary>
    /// 射击敌人(准心瞄准到的位置)
    /// </summary>
    /// <param name="v3LookPoint"></param>
    public void ShootTarget(Vector3 v3LookPoint)
    {
        // No raycast here: clones aim at the given point, and nothing fires once the game is won
        // or lost.
        if (Global.GAME_STATUS == Constants.GameStatus.Lose || Global.GAME_STATUS == Constants.GameStatus.Win) return;
        if (bullets.Length <= 0)
        {
            Debug.LogWarning("Missing bullet configurations");
            return;
        }

        if (ammo <= 0)
        {
            ammo = 0;
            return;
        }

        Global.PlayAudioClip(audioSource, shootSound, true);

        if (gunShot)
        {
            gunShot.gameObject.SetActive(true);
        }
        int bulletDamage = damage;
        if (animationType == Constants.GunAnimationType.Launcher)
        {
            var obj = transform.FindChild("Weapon_Launcher_Bullet");
            if (obj)
            {
                obj.gameObject.SetActive(false);
            }
            // A launcher splits damage across its templates: damage 100 with 2 templates gives 50
            // per clone.
            bulletDamage = Mathf.RoundToInt(damage / bullets.Length);
        }

        foreach (var t in bullets)
        {
            if (ammo <= 0)
            {
                ammo = 0;
                return;
            }

            ammo--;
            totalAmmo--;
            Transform bulletObj = Instantiate(t, t.position, t.rotation) as Transform;
            bulletObj.gameObject.SetActive(true);
            bulletObj.parent = null;
            Vector3 offset = UnityEngine.Random.insideUnitSphere *Mathf.Tan(1.0f / accuracy) * Vector3.Magnitude(transform.position - v3LookPoint);
            Vector3 lookPos = offset + v3LookPoint;
            bulletObj.LookAt(lookPos);
            Bullet bullet = bulletObj.GetComponent<Bullet>();
            bullet.damage = bulletDamage;
            bullet.criticalRate = 0f; //暴击
            bullet.fromLayer = gunnerLayer;
            bullet.fromPosition = gunnerPosition;
            bullet.gunClass = gunClass;
            bullet.damageRadius = damageRadius;
            // Overrides the target the template got in LoadBullets with the one stored by
            // Configuration_Enemy.
            bullet.target = damageTarget;
            bulletObj.GetComponent<Rigidbody>().AddForce(bulletObj.forward * bulletSpeed);
            Destroy(bulletObj.gameObject, 3);
        }
    }

    /// <summary>
    /// Invoke calls TurnOffFireEffect by name 0.1 s later, so the flash stays visible briefly;
    /// ShootCancel hides it at once.
    /// </summary>
    public void ShootEnd()
    {
        Invoke("TurnOffFireEffect", 0.1f);
    }

    public void ShootCancel()
    {
        if (gunShot)
        {
            gunShot.gameObject.SetActive(false);
        }
    }

    private void TurnOffFireEffect()
    {
        if (gunShot)
        {
            gunShot.gameObject.SetActive(false);
        }
    }

    #region Reload functions

    /// <summary>
    /// The reload sound loops until ReloadEnd or ReloadCancel stops it; with no clip nothing plays.
    /// </summary>
    public void ReloadStart()
    {
        if (reloadSound != null)
        {
            audioSource.loop = true;
            Global.PlayAudioClip(audioSource, reloadSound);
        }
    }

    public void ReloadEnd()
    {
        if (ammo < 0)
        {
            ammo = 0;
        }

        //step 1: consider reserve ammo
        int reserveAmmo = Mathf.Min(magazineSize, totalAmmo - ammo);
        //step 2: consider refill ammo
        int refreshAmmo = Mathf.Min(magazineSize - ammo, reserveAmmo);
        ammo += refreshAmmo;

        if (animationType == Constants.GunAnimationType.Launcher)
        {
            var obj = transform.FindChild("Weapon_Launcher_Bullet");
            if (obj)
            {
                obj.gameObject.SetActive(true);
            }
        }

        // Clearing clip and loop ends the looping reload sound before the next clip is assigned.
        audioSource.clip = null;
        audioSource.loop = false;
        audioSource.Stop();
    }

    /// <summary>
    /// Stops the reload sound and leaves both ammo counts as they were.
    /// </summary>
    public void ReloadCancel()
    {
        audioSource.clip = null;
        audioSource.loop = false;
        audioSource.Stop();
    }

    #endregion


    #region 跟动画有关的方法

    /// <summary>
    /// Sniper, Launcher, Machine and any other type keep the default speed of 1.
    /// </summary>
    public float GetAniReloadSpeed()
    {
        float reloadSpeed = 1f;
        switch (animationType)
        {
            case Constants.GunAnimationType.Sniper:
                break;
            case Constants.GunAnimationType.Handgun:
                reloadSpeed = Constants.HandGun_ReloadSpeed;
                break;
            case Constants.GunAnimationType.Assault:
                reloadSpeed = Constants.AutoGun_ReloadSpeed;
                break;
            case Constants.GunAnimationType.Shotgun:
                reloadSpeed = Constants.ShotGun_ReloadSpeed;
                break;
            case Constants.GunAnimationType.Launcher:
                break;
            case Constants.GunAnimationType.SMG:
                reloadSpeed = Constants.SubMachineGun_ReloadSpeed;
                break;
            case Constants.GunAnimationType.Machine:
                break;
            default:
                break;
        }
        return reloadSpeed;
    }

    private float GetAniStandardShootTime()
    {
        float shootTime = 1f;
        switch (animationType)
        {
            case Constants.GunAnimationType.Handgun:
                shootTime = Constants.HandGun_ShootTime;
                break;
            case Constants.GunAnimationType.Assault:
                shootTime = Constants.AutoGun_ShootTime;
                break;
            case Constants.GunAnimationType.SMG:
                shootTime = Constants.SubMachineGun_ShootTime;
                break;
            case Constants.GunAnimationType.Shotgun:
                shootTime = Constants.ShotGun_ShootTime;
                break;
            case Constants.GunAnimationType.Sniper:
                shootTime = Constants.SniperGun_ShootTime;
                break;
            case Constants.GunAnimationType.Launcher:
                shootTime = Constants.RPG_ShootTime;
                break;
            case Constants.GunAnimationType.Machine:
                shootTime = Constants.MiniGun_ShootTime;
                break;
            default:
                break;
        }
        return shootTime;
    }

    /// <summary>
    /// Assault, Machine, SMG and any other type have no delay before the round leaves.
    /// </summary>
    public float GetDelayShootTime()
    {
        float shootTime = 0f;
        switch (animationType)
        {
            case Constants.GunAnimationType.Handgun:
                shootTime = Constants.HandGun_DelayShootTime;
                break;
            case Constants.GunAnimationType.Assault:                
                break;
            case Constants.GunAnimationType.Shotgun:
                shootTime = Constants.ShotGun_DelayShootTime;
                break;
            case Constants.GunAnimationType.Sniper:
                shootTime = Constants.SniperGun_DelayShootTime;
                break;
            case Constants.GunAnimationType.Launcher:
                shootTime = Constants.RPG_DelayShootTime;
                break;
            case Constants.GunAnimationType.Machine:
                break;
            default:
                break;
        }
        // Dividing by the shoot speed shortens the delay when the gun fires faster than its
        // standard animation.
        shootTime /= GetAniShootSpeed();
        return shootTime;
    }
    /// <summary>
    /// 获取动画将会运行的速度
    /// 动画速度：标准动画时间/实际动画时间
    /// </summary>
    /// <returns></returns>
    public float GetAniShootSpeed()
    {
        // With rof 600, GetShootTime is 0.1 s; a standard time of 0.2 s then gives speed 2, so the
        // animation plays twice as fast.
        return GetAniStandardShootTime() / GetShootTime();
    }

    public float GetShootTime()
    {
        // rof is in rounds per minute, so this is seconds per shot.
        return 60.0f / rof;
    }
    #endregion


    #region 对子弹的设置

    /// <summary>
    /// 总子弹的量
    /// </summary>
    /// <returns></returns>
    public int GetTotalAmmo()
    {
        return totalAmmo;
    }

    /// <summary>
    /// 设置总子弹的量
    /// </summary>
    /// <param name="total"></param>
    public void SetTotalAmmo(int total)
    {
        // Taken as is, with no clamping against the rounds in the gun.
        totalAmmo = total;
    }

    /// <summary>
    /// 枪里剩余子弹
    /// </summary>
    /// <returns></returns>
    public int GetAmmoInGun()
    {
        return ammo;
    }

    /// <summary>
    /// 弹夹中子弹的量算法：枪的总子弹量-枪里剩余子弹
    /// </summary>
    /// <returns></returns>
    public int GetAmmoInMagazine()
    {
        // Reserve is everything not in the gun, floored at zero: total 50 and ammo 30 give 20.
        int magazine = totalAmmo - ammo;
        if (magazine < 0) magazine = 0;
        return magazine;
    }

    /// <summary>
    /// 设置枪里的子弹
    /// </summary>
    /// <param name="ammo"></param>
    public void SetAmmoInGun(int ammo)
    {
        // Zero means fill from the total: magazine 30 and total 12 give 12; any other value,
        // negatives included, is stored as is.
        if (ammo == 0)
        {
            this.ammo = Mathf.Min(magazineSize, totalAmmo);
        }
        else
        {
            this.ammo = ammo;
        }
    }

    #endregion

    #region 对枪的配置

    /// <summary>
    /// These getters forward this gun's type to the Global stat tables.
    /// </summary>
    public int[] GetMagazineSizeArray()
    {
        return Global.GetMagazineSizeArray(gunType);
    }


    public int[] GetDamageArray()
    {
        return Global.GetDamageArray(gunType);
    }


    public float[] GetReloadTimeArray()
    {
        return Global.GetReloadTimeArray(gunType);
    }


    public int[] GetROFArray()
    {
        return Global.GetROFArray(gunType);
    }


    public int[] GetAccuracyArray()
    {
        return Global.GetAccuracyArray(gunType);
    }


    public int[] GetCriticalArray()
    {
        return Global.GetCriticalArray(gunType);
    }

    #endregion


}
