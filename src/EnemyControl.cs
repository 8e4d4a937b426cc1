/*
 * Base behaviour for an enemy that keeps its stats, flashes white and fades back to its configured
 * colours, takes damage and drops coins on death. Awake creates the MaterialPropertyBlock and
 * shader property IDs that Init, hit and ChangeColor all write through, so Awake must run before
 * any of them. Init resets the enemy for spawning; subclasses add behaviour through the DoStart,
 * DoEnable and DoUpdate hooks. Once die sets the state to die, Update stops calling DoUpdate and
 * both hit overloads return early.
 */
using System.Collections;
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    public Animator animator;
    public EnemyState enemyState;

    public Renderer _mat;
    protected MaterialPropertyBlock block;

    protected int fillPhase;
    protected int _color;
    protected Color FillPhaseColor;
    protected Color tintColor;

    public Color _FillPhaseColor;
    public Color _tintColor;


    public float speed;
    public float distanceAttack;

    public float hp;

    public float damageCurrent;
    public float damageOrigin;

    public float gold;

    /// <summary>
    /// Per-spawn copy of hp; Init refills it and hits subtract from it.
    /// </summary>
    protected float hpValue;//hp hiện tại

    protected float poslock;// vị trí khóa


    public GameObject EffHit;


    public Transform center;

    public GameObject coin;



    public enum EnemyState
    {
        /// <summary>
        /// Only rising has an explicit value, so the rest run from 1 (idle) to 7 (die).
        /// </summary>
        rising = 0, idle, run, attack, shield, hit, fall, die
    }


    private void Awake()
    {
        if (_mat == null)
        {
            _mat = GetComponent<Renderer>();
        }

        block = new MaterialPropertyBlock();

        fillPhase = Shader.PropertyToID("_Black");
        _color = Shader.PropertyToID("_Color");




    }



    /// <summary>
    /// Pos sets only the x coordinate; y is kept and z is forced to 0.
    /// </summary>
    public void Init(float Pos, float posCreateE)
    {
        enemyState = EnemyState.rising;
        animator.Play("rising", 0, 0);

        FillPhaseColor = Color.white;
        tintColor = Color.white;

        block.SetColor(_color, tintColor);
        block.SetColor(fillPhase, FillPhaseColor);
        _mat.SetPropertyBlock(block);

        StartCoroutine("ChangeColor");

        hpValue = hp;
        damageCurrent = damageOrigin;


        this.transform.position = new Vector3(Pos, this.transform.position.y, 0);

        poslock = posCreateE;


        // Left of the player the enemy is turned 180 degrees about y; at exactly equal x its
        // current rotation is kept.
        if (this.transform.position.x < PlayerControl.Instance.transform.position.x)
        {
            this.transform.eulerAngles = new Vector2(0, 180);
        }
        else
        if (this.transform.position.x > PlayerControl.Instance.transform.position.x)
        {
            this.transform.eulerAngles = new Vector2(0, 0);
        }

    }

    protected virtual void OutInit()
    {

    }


    /// <summary>
    /// Each pass moves every channel at most 0.08 toward its target, then waits 0.02 s. Red going
    /// from 1 to 0.2 takes 10 passes, about 0.2 s. The method restarts itself by name so that
    /// StopCoroutine("ChangeColor") in hit can halt the chain.
    /// </summary>
    protected virtual IEnumerator ChangeColor()
    {

        FillPhaseColor = new Color(
             Mathf.MoveTowards(FillPhaseColor.r, _FillPhaseColor.r, 0.08f),
             Mathf.MoveTowards(FillPhaseColor.g, _FillPhaseColor.g, 0.08f),
             Mathf.MoveTowards(FillPhaseColor.b, _FillPhaseColor.b, 0.08f),
             0);
        block.SetColor(fillPhase, FillPhaseColor);

        tintColor = new Color(
             Mathf.MoveTowards(tintColor.r, _tintColor.r, 0.08f),
             Mathf.MoveTowards(tintColor.g, _tintColor.g, 0.08f),
             Mathf.MoveTowards(tintColor.b, _tintColor.b, 0.08f),
             1);
        block.SetColor(_color, tintColor);
        _mat.SetPropertyBlock(block);

        yield return new WaitForSeconds(0.02f);

        // Only red is tested; the snap below then sets every channel to its exact target.
        if (FillPhaseColor.r == _FillPhaseColor.r)
        {
            FillPhaseColor = _FillPhaseColor;
            tintColor = _tintColor;
            block.SetColor(fillPhase, FillPhaseColor);
            block.SetColor(_color, tintColor);
            _mat.SetPropertyBlock(block);
        }
        else
        {
            StartCoroutine("ChangeColor");
        }





    }

    private void Start()
    {
        DoStart();
    }

    private void Update()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }


        DoUpdate();
    }



    private void OnEnable()
    {
        DoEnable();
    }




    protected virtual void DoEnable()
    {

    }

    protected virtual void DoStart()
    {

    }

    protected virtual void DoUpdate()
    {


    }



    public virtual void hit(float value)
    {

        if (enemyState == EnemyState.die)
        {
            return;
        }


        // Health is reduced here, but neither overload checks for zero or calls die.
        hpValue -= value;

        // Stopping first keeps two fade chains from running at once.
        StopCoroutine("ChangeColor");

        FillPhaseColor = Color.white;
        tintColor = Color.white;

        block.SetColor(_color, tintColor);
        block.SetColor(fillPhase, FillPhaseColor);
        _mat.SetPropertyBlock(block);

        StartCoroutine("ChangeColor");


        GameManagerDemo.Instance.CreateTxt(center, value, false);

        // The effect spawns at a random point within 0.2 units of center.
        Instantiate(EffHit, center.position + Random.insideUnitSphere * 0.2f, this.transform.rotation);



    }

    public virtual void hit(float value, bool isFall)
    {

        if (enemyState == EnemyState.die)
        {
            return;
        }


        hpValue -= value;

        StopCoroutine("ChangeColor");

        FillPhaseColor = Color.white;
        tintColor = Color.white;

        block.SetColor(_color, tintColor);
        block.SetColor(fillPhase, FillPhaseColor);
        _mat.SetPropertyBlock(block);

        GameManagerDemo.Instance.CreateTxt(center, value, false);


        StartCoroutine("ChangeColor");



        Instantiate(EffHit, center.position + Random.insideUnitSphere * 0.2f, this.transform.rotation);


    }



    public virtual void die()
    {
        animator.Play("die", 0, 0);
        enemyState = EnemyState.die;

        gameObject.tag = "Untagged";

        CreateEnemyControl.Instance.CheckEnemy();



        AudioControl.Instance.OpenSound("dieeffect");


        // The int overload of Random.Range excludes its upper bound, so this gives 2 or 3 coins.
        int countCoin = Random.Range(2, 4);
        for (int i = 0; i < countCoin; i++)
        {

            GameObject objCoin = Instantiate(coin);
            objCoin.GetComponent<coinControl>().Init(center, gold);
        }



    }



    protected virtual void des()
    {
        // Removes the whole enemy object, not just this component.
        Destroy(gameObject);
    }
}
