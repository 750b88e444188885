/*
 * Spawns zombies once per second, with the count for each tick read from generateCurve at the
 * whole seconds elapsed since the event started, until endTime has passed. Each zombie is parented
 * under this generator, and that parenting is how aliveZombie finds them. A second coroutine polls
 * once a second and, when spawning is over and no child is alive, marks the event done and raises
 * OnEventDone once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieGeneratorCurve : SZEvent {
    [System.Serializable]
    public class Zombie
    {
        public Transform zombie;
        public int level;
    }

    public Zombie[] zombieList;
    public AnimationCurve generateCurve;
    public Vector3 randomPositionRange;
    public bool randomDirection;
    private bool isStarted;
    private float markTime;
    
    protected void Start()
    {
        base.Start();
        Debug.Log("Zombie_Generator start");
    }

    protected void Awake()
    {
    }
    
    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }


    protected override void OnEventStart()
    {
        base.OnEventStart();
        // markTime is the zero point for both the curve lookup and the endTime checks.
        isStarted = true;
        markTime = Time.time;
        isDone = false;
        StartCoroutine("GenerateZombies");
        StartCoroutine("checkZombieAlive");
    }
    protected override void OnEventEnd()
    {
        base.OnEventEnd();
        Debug.Log("Zombie_Generator OnEventEnd");
    }

    protected IEnumerator GenerateZombies()
    {
        while (true)
        {
            // Elapsed time and curve value are both truncated: at 3.8 s the curve is read at 3,
            // and a value of 2.7 there spawns 2 zombies.
            int currentTime = (int)(Time.time - markTime);
            int zombieCount = (int)generateCurve.Evaluate(currentTime);
            for (int i = 0; i < zombieCount; i++)
            {
                Quaternion rotation;
                if (randomDirection)
                {
                    // Only the random yaw is kept, so spawned zombies stand upright.
                    rotation = Random.rotation;
                    rotation.eulerAngles = new Vector3(0f, rotation.eulerAngles.y, 0f);
                }
                else
                {
                    rotation = this.transform.rotation;
                }
                Vector3 pos = this.transform.position;
                // Each axis is offset by 0 up to its range in the positive direction only, so the
                // spawn box starts at the generator's position.
                Vector3 position = new Vector3(pos.x + Random.Range(0, randomPositionRange.x), this.transform.position.y + Random.Range(0, randomPositionRange.y), this.transform.position.z + Random.Range(0, randomPositionRange.z));
                int index = Random.Range(0, zombieList.Length);
                Transform zombie = Instantiate(zombieList[index].zombie, position, rotation) as Transform;
                // Naming the copy after its prefab keeps the name free of the clone suffix Unity
                // adds.
                zombie.gameObject.name = zombieList[index].zombie.gameObject.name;
                zombie.gameObject.SetActive(true);
                zombie.GetComponent<FSMZombieAI>().mission = mission;
                zombie.parent = this.transform;
            }

            // The check follows the spawn, so the tick that first passes endTime still spawns its
            // share.
            if(Time.time - markTime > endTime)
            {
                break;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    public bool isKillAll()
    {
        // All three conditions are needed; before the event starts markTime is 0, and isStarted
        // keeps this false.
        return Time.time - markTime > endTime && aliveZombie() <= 0 && isStarted;
    }

    private IEnumerator checkZombieAlive()
    {
        while (!isKillAll())
        {
            yield return new WaitForSeconds(1f);
        }
        isDone = true;
        if (OnEventDone != null)
        {
            OnEventDone(this);
        }
    }

    public int aliveZombie()
    {
        int alive = 0;
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            FSMZombieAI zombieAI = this.transform.GetChild(i).gameObject.GetComponent<FSMZombieAI>();
            if (zombieAI != null && zombieAI.gameObject != null && zombieAI.isLive)
            {
                ++alive;
            }
        }
        return alive;
    }
    // Update is called once per frame
    protected void Update()
    {
    }
}
