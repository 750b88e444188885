/*
 * Spawns a fixed number of zombies one at a time, deltaTime seconds apart, each a random pick from
 * zombieList. OnEventStart loads one prefab per listed type from Resources under "Zombies/" and
 * must run before GenerateZombies, which reads those prefabs by index. Spawned zombies are
 * parented under the generator, and checkZombieAlive polls each second and reports the event done
 * once every zombie has been spawned and no child is alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieGeneratorV2 : SZEvent
{

    public int num;
    public Vector3 randomPositionRange;
    public float deltaTime = 1f;
    public bool randomDirection;
    public Const.ZombieType[] zombieList;
    private bool isGeneratorAll = false;
    private bool isStarted = false;
    private GameObject[] zombieObjects;

    public int aliveZombie()
    {
        int alive = 0;
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            FSMZombieAI zombieAI = transform.GetChild(i).gameObject.GetComponent<FSMZombieAI>();
            // Every child is expected to carry an FSMZombieAI component.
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

   

    protected IEnumerator GenerateZombies()
    {
        Debug.Log("GenerateZombies");
        int count = 0;
        while (count < num)
        {
            Quaternion rotation;
            if (randomDirection)
            {
                rotation = UnityEngine.Random.rotation;
                rotation.eulerAngles = new Vector3(0f, rotation.eulerAngles.y, 0f);
            }
            else
            {
                rotation = this.transform.rotation;
            }
            Vector3 pos = this.transform.position;
            Vector3 position = new Vector3(pos.x
                + UnityEngine.Random.Range(0, randomPositionRange.x), this.transform.position.y
                + UnityEngine.Random.Range(0, randomPositionRange.y),
                this.transform.position.z
                + UnityEngine.Random.Range(0, randomPositionRange.z));
            // zombieList and zombieObjects share indices, so each type's prefab sits at the same
            // position as the type.
            int index = UnityEngine.Random.Range(0, zombieList.Length);
            GameObject zombieObject = zombieObjects[index];
            Transform zombie = Instantiate(zombieObject.transform, position, rotation) as Transform;
            Debug.Log("Zombie:" + zombieObject.name);
            zombie.gameObject.name = zombieObject.name;
            zombie.gameObject.SetActive(true);
            zombie.GetComponent<FSMZombieAI>().mission = this.mission;
            zombie.parent = this.transform;
            // count rises after the wait, so with num 5 and deltaTime 1 the spawns happen at 0 to
            // 4 s and isGeneratorAll is set at 5 s.
            yield return new WaitForSeconds(deltaTime);
            count++;
        }
        isGeneratorAll = true;
    }

    public bool isKillAll()
    {
        // isGeneratorAll keeps the event from finishing in the gaps between spawns, when every
        // zombie released so far may already be dead.
        return aliveZombie() <= 0 && isStarted && isGeneratorAll;
    }

    protected override void OnEventStart()
    {
        base.OnEventStart();
        isStarted = true;
        isDone = false;
        // Starting the event resets the done and spawned-all flags before the new coroutines run.
        isGeneratorAll = false;
        zombieObjects = new GameObject[zombieList.Length];
        for (int i = 0; i < zombieList.Length; i++)
        {
            string zombieName = Const.GetZombieName(zombieList[i].ToString());
            zombieObjects[i] = Resources.Load("Zombies/" + zombieName, typeof(GameObject)) as GameObject;
        }
        StartCoroutine("GenerateZombies");
        StartCoroutine("checkZombieAlive");
    }
    protected override void OnEventEnd()
    {
        base.OnEventEnd();
        Debug.Log("Zombie_Generator OnEventEnd");
    }
}
