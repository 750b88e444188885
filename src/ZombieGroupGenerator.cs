/*
 * Places a whole group of zombies at once, at random points inside a disc of radius pastureRange
 * around the generator, and gives each one this generator's free-walk destination sampler, its
 * not-free callback, a freeRate and the mission. When any member reports entering the not-free
 * state, the generator picks the nearest members that are still free and, after a short delay,
 * sets their freeRate to 0. Because all zombies exist before isStarted is set, completion only
 * needs every child to be dead, which checkZombieAlive polls once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieGroupGenerator : SZEvent {

    [System.Serializable]
    public class ZombieInfo
    {
        public Const.ZombieType type;
        public int num;
    }
    
    public ZombieInfo[] zombieInfos;
    public float pastureRange = 2f;
    public FSMZombieAI[] zombies;
    /// <summary>
    /// Set in the Inspector to start the event from Update; it clears itself.
    /// </summary>
    public bool active = false;
    public float freeTime = 10f;
    public bool notLinkage = false;
    private bool isStarted = false;

    public int aliveZombie()
    {
        int alive = 0;
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            FSMZombieAI zombieAI = this.transform.GetChild(i).gameObject.GetComponent<FSMZombieAI>();
            if (zombieAI.isLive)
            {
                ++alive;
            }
        }
        return alive;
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

    private IEnumerator changeFreeState(FSMZombieAI zombie,float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        zombie.freeRate = 0f;
    }



    /// <summary>
    /// Rejection sampling: draws x and z in the square and keeps the pair only if it lies strictly
    /// inside the disc, e.g. with range 2 the point (1.5, 1.5) gives 4.5 ≥ 4 and is redrawn. The
    /// local point goes through localToWorldMatrix, so the generator's rotation and scale shape the
    /// pasture. pastureRange must be positive here, since the strict test rejects every sample at
    /// 0.
    /// </summary>
    public Vector3 GetFreeWalkDestination()
    {
        float x;
        float z;
        do
        {
            x = Random.Range(-pastureRange, pastureRange);
            z = Random.Range(-pastureRange, pastureRange);
        }
        while (x * x + z * z >= pastureRange * pastureRange);
        Vector3 pos = new Vector3(x, 0, z);
        return transform.localToWorldMatrix.MultiplyPoint3x4(pos);
    }

    public bool isKillAll()
    {
        return aliveZombie() <= 0 && isStarted ;
    }

    /// <summary>
    /// Unlike the other generators, this override does not call base.OnEventEnd.
    /// </summary>
    protected override void OnEventEnd()
    {
    }

    protected override void OnEventStart()
    {
        int totalNum = 0;
        for (int i = 0; i < zombieInfos.Length; i++)
        {
            totalNum += zombieInfos[i].num;
        }
        // The array holds every member across all entries, so the neighbour search in
        // OnGetIntoNotFreeState can scan the whole group.
        zombies = new FSMZombieAI[totalNum];
        int num = 0;
        for (int i = 0; i < zombieInfos.Length; i++)
        {
            string zombieName = Const.GetZombieName(zombieInfos[i].type.ToString());
            GameObject zombie = Resources.Load("Zombies/" + zombieName, typeof(GameObject)) as GameObject;
            for (int j = 0; j < zombieInfos[i].num; j++)
            {
                float x;
                float z;
                do
                {
                    x = Random.Range(-pastureRange, pastureRange);
                    z = Random.Range(-pastureRange, pastureRange);
                }
                while(x*x+z*z > pastureRange*pastureRange);
                Transform tempZombie = Instantiate(
                    zombie.transform,
                    this.transform.localToWorldMatrix.MultiplyPoint(new Vector3(x, 0, z)),
                    Quaternion.Euler(new Vector3(0f, Random.Range(-360f, 360f), 0f))) as Transform;

                GameObject zombieObj = tempZombie.gameObject;
                zombieObj.name = zombie.name;
                zombieObj.transform.parent = this.transform;
                
                zombieObj.GetComponent<FSMZombieAI>().GetNextFreeWalkPositionDelegate = new System.Func<Vector3>(this.GetFreeWalkDestination);
                zombieObj.GetComponent<FSMZombieAI>().OnGetIntoNotFreeStateDelegate = new System.Action<FSMZombieAI>(this.OnGetIntoNotFreeState);
                // With freeTime 10 each zombie gets 10 to 15; with freeTime 0 or less it gets
                // exactly freeTime, with no random part.
                zombieObj.GetComponent<FSMZombieAI>().freeRate = freeTime + (freeTime > 0 ? Random.Range(0f, 5f) : 0f);
                zombieObj.GetComponent<FSMZombieAI>().mission = mission;
                zombies[num++] = zombieObj.GetComponent<FSMZombieAI>();
                zombieObj.SetActive(true);
            }

        }
        isStarted = true;
        StartCoroutine("checkZombieAlive");
    }

    public void OnGetIntoNotFreeState(FSMZombieAI zombie)
    {
        if (notLinkage == false)
        {
            FSMZombieAI minDisZombie = null;
            // Only free members closer than 100 units are considered.
            float minDis = 100;
            foreach (FSMZombieAI zombieTemp in zombies)
            {
                if (zombieTemp.isFree && Vector3.Distance(zombieTemp.transform.position, zombie.transform.position) < minDis)
                {
                    minDisZombie = zombieTemp;
                    minDis = Vector3.Distance(zombieTemp.transform.position, zombie.transform.position);
                }
            }
            if (minDisZombie != null)
            {
                StartCoroutine(changeFreeState(minDisZombie, 1f));
            }
            // A second scan finds the next nearest free member and schedules its pick 0.1 s after
            // the first.
            FSMZombieAI firstPick = minDisZombie;
            minDisZombie = null;
            minDis = 100;
            foreach (FSMZombieAI zombieTemp in zombies)
            {
                if (zombieTemp != firstPick && zombieTemp.isFree && Vector3.Distance(zombieTemp.transform.position, zombie.transform.position) < minDis)
                {
                    minDisZombie = zombieTemp;
                    minDis = Vector3.Distance(zombieTemp.transform.position, zombie.transform.position);
                }
            }
            if (minDisZombie != null)
            {
                StartCoroutine(changeFreeState(minDisZombie, 1.1f));
            }
        }
    }

    // Use this for initialization
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Clearing the flag makes activeSZEvent run once per setting.
            activeSZEvent();
            active = false;
        }
    }


    public void OnDrawGizmos() 
    {
        base.OnDrawGizmos();
    }
}
