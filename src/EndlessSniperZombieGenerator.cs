/*
 * Spawns a wave of zombies for an event and reports when the whole wave is dead. OnEventStart
 * loads one prefab per name in zombieList and starts two coroutines: GenerateZombies creates num
 * zombies one at a time, parented under this object, and checkZombieAlive polls once a second. The
 * wave is finished only after the event has started, every zombie has been generated and none of
 * this object's children is alive; then isDone is set and OnEventDone is raised.
 */
using System.Collections;
using UnityEngine;

public class EndlessSniperZombieGenerator : SZEvent {

    public float 		deltaTime = 1;
    public int 			num;


    public Vector3 randomPositionRange;		
    public bool 		randomDirection = false;

    public string[]		zombieList = null;

    public EndlessZombieProfile endlessZombieProfile;


    bool isGeneratorAll = false;
    bool isStarted = false;

    GameObject[] zombieObjects = null;


    /// <summary>
    /// Counts children whose FSMZombieAI reports isLive; every child must carry that component.
    /// </summary>
    public int aliveZombie()
    {
        int num = 0;
        for(int i=0, max=transform.childCount; i<max; i++)
        {
            if(transform.GetChild(i).gameObject.GetComponent<FSMZombieAI>().isLive)
            {
                num ++;
            }
        }

        return num;
    }

    IEnumerator checkZombieAlive()
    {
        while(!isKillAll())
        {
            yield return new WaitForSeconds(1);
        }

        isDone = true;

        if(OnEventDone != null)
            OnEventDone(this);
    }

    /// <summary>
    /// Cycles through the prefab list by index, so two types and five zombies give the order 0, 1,
    /// 0, 1, 0, with each zombie placed at a random offset in [0, range) on each axis.
    /// </summary>
    protected IEnumerator GenerateZombies()
    {
        for (int i=0; i<num; i++){
            Quaternion rotation;
            if (!randomDirection)
                rotation = transform.rotation;
            else {
                // A random rotation keeps only its yaw so the zombie stands upright.
                rotation = Random.rotation;
                rotation.eulerAngles = new Vector3(0, rotation.eulerAngles.y, 0); 
            }
            Vector3 position = new Vector3(transform.position.x + Random.Range(0 ,randomPositionRange.x), 
                transform.position.y + Random.Range(0 ,randomPositionRange.y), 
                transform.position.z + Random.Range(0 ,randomPositionRange.z)); 

            GameObject zombieObject = zombieObjects[i % zombieObjects.Length];
            Debug.Log("zombieList:"+zombieList[i % zombieList.Length]);
            Transform zombieTransform = (Instantiate(zombieObject.transform, position, rotation)) as Transform;
            Debug.Log("Zombie:"+zombieObject.name);
            zombieTransform.gameObject.name = zombieObject.name;
            zombieTransform.GetComponent<FSMZombieAI>().endlessZombieProfile = endlessZombieProfile;
            zombieTransform.parent = transform;
            // Spawned zombies get attack range 6 and half their prefab speed.
            zombieTransform.GetComponent<FSMZombieAI>().attackRange = 6;
            FSMZombieAI fsmZombieAI = zombieTransform.GetComponent<FSMZombieAI>();
            fsmZombieAI.speed /= 2;
            zombieTransform.gameObject.SetActive(true);
            yield return new WaitForSeconds(deltaTime);
        }

        isGeneratorAll = true;
    }

    /// <summary>
    /// Requiring isGeneratorAll stops the wave from counting as killed before the first zombie has
    /// spawned.
    /// </summary>
    public bool isKillAll()
    {
        return aliveZombie() <= 0 && isStarted && isGeneratorAll;
    }

    protected override void OnEventEnd()
    {
        base.OnEventEnd();
        Debug.Log("Zombie_Generator OnEventEnd");
    }

    protected override void OnEventStart()
    {
        base.OnEventStart();
        isStarted = true;

        isDone = false;
        isGeneratorAll = false;

        zombieObjects = new GameObject[zombieList.Length];
        Const.ChangeCrawlZombies(zombieList);
        for(int i=0; i<zombieList.Length; i++)
        {
            zombieObjects[i] = (Resources.Load("Zombies/"+zombieList[i], typeof(GameObject ))) as GameObject;
        }
        StartCoroutine("GenerateZombies");
        StartCoroutine("checkZombieAlive");
    }

    /// <summary>
    /// The generator reads as done until OnEventStart clears isDone.
    /// </summary>
    protected void Start ()
    {
        isDone = true;		
    }
}
