/*
 * Runs endless sniper waves, each wave starting when every generator of the previous one has
 * finished. Start builds a shared EndlessZombieProfile and starts OnChangeNextState, which raises
 * wave and writes the scaled attack and hp rates into the profile. It then activates a random
 * subset of the state's generator objects, each with randomly tiered zombie types. Each generator
 * reports back through OnEventDone, which starts the next wave once all active generators are
 * done. Kills, shots, headshots and cash are tallied as addKills, addShot, addHeadShot and addCash
 * are called. OnExit or OnMissionFailed packs the tallies into a MissionReward, passes it through
 * LevelController.transmitObject and loads the score scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EndlessSniperSFSM : MonoBehaviour {
	[System.Serializable]
	public class State{
		public List<GameObject> eventList = new List<GameObject>();
		public double deltaTime;
		public bool warningFrontWord;
		public bool warningAfterWord;
	}
	public bool test;
	public EndlessZombieProfile endlessZombieProfile;
	public State state;
	/// <summary>
	/// Grows as wave/2+1 up to wave 10, so wave 5 gives 3 and wave 10 gives 6. After that it is
	/// wave/10+6 capped at 12, so wave 11 gives 7 and wave 60 and up give 12.
	/// </summary>
	public int activeZombieGeneratorNum {
		get{
			if(wave<=10){
				return (int)(wave/2)+1;
			}else{
				return Mathf.Min((int)(wave/10)+6,12);
			}
		}
	}
	public float attack_Rate {
		get{
			return (float)(wave/50.0f)+0.5f;
		}
	}
	/// <summary>
	/// Wave 10 gives 10^1.9/30+3, about 5.65; the value is copied into endlessZombieProfile at each
	/// wave start.
	/// </summary>
	public float hp_rate {
		get{
			return (float)(Mathf.Pow(wave,1.9f)/30.0f+3.0f);
		}
	}
	public float t1Rate{
		get{
			return 1.0f;
		}
	}
	/// <summary>
	/// t1Rate to t4Rate are relative weights, not probabilities. At wave 100 they are 1, 0.5, 0.2
	/// and 0.1, so tier 1 is picked about 1/1.8 of the time.
	/// </summary>
	public float t2Rate{
		get{
			return wave/200.0f;
		}
	}
	public float t3Rate{
		get{
			return wave/500.0f;
		}
	}
	public float t4Rate{
		get{
			return wave/1000.0f;
		}
	}
	public int waveExp{
		get{
			return wave*3;
		}
	}
	public Resource waveResource{
		get{
			return GetResourceWithWave(wave);
		}
	}
	/// <summary>
	/// Falls by 0.1 per wave from 10 at wave 0, so wave 20 gives 8, and is held at 0.001 from wave
	/// 100 on.
	/// </summary>
	public float zombieDeltaTime {
		get{
			return Mathf.Max((float)(100.0f-wave)/10.0f,0.001f);
		}
	}
	public int zombieNum {
		get{
			return 1;
		}
	}

	public int killZombieNum;
	public int headShotsNum;
	public int totalShotsNum;
	public int cashRewards;
	public int headshotCashRewards;
	public int exp;
	public int sumZombie;
	public float startTime;
	public bool isOver = false;
	float lastCheckKillStreakTime = 0;
	int bestExp;
	bool isWin;
	/// <summary>
	/// Starts at 0; the first OnChangeNextState call from Start raises it to 1.
	/// </summary>
	private int wave;
	private EndlessSniperController endlessSniperController;

	private int currentWaveSum;
	private int currentWaveKill;
	public static int fWaveExp(int w){
		return w*1;
	}
	/// <summary>
	/// w/5 is integer division done before the power, so w=10 gives 2, then (int)2^1.5 = 2,
	/// yielding Resource(2, 1000).
	/// </summary>
	public static Resource fWaveResource(int w){
		return new Resource(w/5,((int)Mathf.Pow(w/5,1.5f))*500);
	}
	/// <summary>
	/// Wave 9 gives (int)9^1.5 = 27, times 5, so the second component is 135 and the first is 0.
	/// </summary>
	public static Resource GetResourceWithWave(int wave){
		int w1 = wave;
		return new Resource (0, (((int)(Mathf.Pow(w1, 1.5f))))*5);
	}
	/// <summary>
	/// Waits the given delay, tells the controller the game has ended, then loads the score level
	/// with a cleared stack.
	/// </summary>
	IEnumerator	LoadScoreLevelDelay (float time) {
		yield return new WaitForSeconds (time);
		endlessSniperController.OnGameExit ();
		LevelController.GetInstance ().loadLevelWithClearStack ("endlessSniperScore");
	}
	Resource bestWaveResource;
	int killStreak;

	public void addCash(int cash){
		cash =  cash;

		cashRewards += cash;

		GameZomSetting.GetInstance().addCash(cash);
	}
	public void addHeadShot(int cash){
		if(cash<=0){
			cash = 0;
		}
		headShotsNum++;

		headshotCashRewards += cash;

		GameZomSetting.GetInstance().addCash(cash);

		GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
	}

	/// <summary>
	/// A kill within 5 seconds of the previous one extends the streak; otherwise the streak
	/// restarts at 1. Every tenth streak kill adds cash equal to the streak, so 10, then 20. The UI
	/// receives the remaining kills as currentWaveSum minus currentWaveKill.
	/// </summary>
	public void addKills(int sexp){
		killZombieNum++;
		currentWaveKill++;
		endlessSniperController.endlessSniperUIManager.OnUpdateKillNum (currentWaveSum-currentWaveKill, currentWaveSum);
		if(Time.time - lastCheckKillStreakTime < 5){
			killStreak++;
		}else{
			killStreak = 1;
		}
		if(killStreak%10 == 0){
			addCash(killStreak);
		}
		lastCheckKillStreakTime = Time.time;
		GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
	}
	public void addShot( ){
		totalShotsNum++;
	}
	public System.Action changeWave;
	public System.Action changeEnd;
	public System.Action finishedWave;
	public IEnumerator OnChangeNextState(){
		wave++;
		// A new best is recorded only on multiples of 5 beyond the stored maximum. Each one adds
		// fWaveResource and fWaveExp to the bonus totals paid out when the run ends.
		if(wave>GameZomSetting.GetInstance().playerConfiguration.maxEndlessSniperWave){
			if(wave%5==0){
				yield return new WaitForSeconds(1.0f);
				GameZomSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = wave;
 
				Resource bestWaveResource = fWaveResource(wave);
				int bestExp = fWaveExp(wave);
				this.bestWaveResource += bestWaveResource;
				this.bestExp += bestExp;

				endlessSniperController.endlessSniperUIManager.ShowBestWave(wave,bestWaveResource,bestExp);
			}
			
		}
		// Reset before the wait; currentWaveSum gets its real value only after the state's
		// deltaTime delay.
		currentWaveSum = 0;
		currentWaveKill = 0;
		endlessSniperController.OnUpdateWave (wave);
		endlessZombieProfile.attack_Rate = attack_Rate;
		endlessZombieProfile.hp_rate = hp_rate;
		State currentState = state;
		if(currentState.warningFrontWord){
			endlessSniperController.showWarningWord(GameZomSetting.GetInstance().wordManager.GetWord("uiEndlessSniper1")+" "+wave);
		}
		// The pause between waves comes from the serialized state's deltaTime. The warning text
		// can show before it, after it or both.
		yield return new WaitForSeconds ((float)currentState.deltaTime);
		if(currentState.warningAfterWord){
			endlessSniperController.showWarningWord(GameZomSetting.GetInstance().wordManager.GetWord("uiEndlessSniper1")+" "+wave);
		}

		// Capped to the number of generator objects, so no more generators are activated than
		// exist.
		int eventNum = activeZombieGeneratorNum;
		if (eventNum > currentState.eventList.Count) {
			eventNum = currentState.eventList.Count;
		}
		currentWaveSum = eventNum * zombieNum;
		endlessSniperController.endlessSniperUIManager.OnUpdateKillNumWithNoAnim (currentWaveSum-currentWaveKill, currentWaveSum);
		
		// Swaps each slot with a random one, so the first eventNum entries, which are the ones
		// activated, change from wave to wave.
		for(int i=0;i<currentState.eventList.Count;i++){
			GameObject temp = currentState.eventList[i];
			int index = Random.Range(0,currentState.eventList.Count);
			currentState.eventList[i] = currentState.eventList[index];
			currentState.eventList[index] = temp;
		}
		float rateSum = t1Rate+t2Rate+t3Rate+t4Rate;
		for(int i=0;i<currentState.eventList.Count;i++){
			GameObject go = currentState.eventList[i];
			if(i<eventNum){
				go.SetActive(true);
				EndlessSniperZombieGenerator ev = go.GetComponent<EndlessSniperZombieGenerator>();
				ev.endlessZombieProfile = endlessZombieProfile;
				ev.OnEventDone = OnEventDone;
				ev.num = zombieNum;
				string[] zombieType = new string[zombieNum];
				for(int j=0;j<zombieNum;j++){

					// Chooses a tier by where a random value from 0 to rateSum falls among the
					// cumulative weights, then a random name from that tier's Const array.
					float rate = Random.Range(0,rateSum);
					if(rate<t1Rate){
						zombieType[j] = Const.t1[Random.Range(0,Const.t1.Length)];
					}else if(rate<t1Rate+t2Rate){
						zombieType[j] = Const.t2[Random.Range(0,Const.t2.Length)];
					}else if(rate<t1Rate+t2Rate+t3Rate){
						zombieType[j] = Const.t3[Random.Range(0,Const.t3.Length)];
					}else{
						zombieType[j] = Const.t4[Random.Range(0,Const.t4.Length)];
					}

					
				}
				ev.zombieList = zombieType;
				ev.deltaTime = zombieDeltaTime;
				ev.activeSZEvent();
			}
		}
	}
	void Start () {
		bestWaveResource = new Resource (0, 0);
		endlessZombieProfile = new EndlessZombieProfile ();
		endlessZombieProfile.attack_Rate = attack_Rate;
		endlessZombieProfile.hp_rate = hp_rate;
		startTime = Time.time;


		endlessSniperController = GameObject.Find ("EndlessSniperController").GetComponent<EndlessSniperController> ();
		StartCoroutine (OnChangeNextState ());
	}
	public void OnEventDone(SZEvent ev){
		
		Debug.Log ("SFSM OnEvent Done :"+ev._fkInstanceID);
		
		State currentState = state;
		
		bool isAll = true;
		
		// Only non-null, active generators count; any one not yet isDone keeps the wave running.
		foreach(GameObject go in currentState.eventList){
			if(go!=null && go.activeSelf){
				SZEvent ev1 = go.GetComponent<SZEvent>();
				Debug.Log("SFSM Checking isDone:"+ev1.gameObject.name+" isDone:"+ev1.isDone);
				if(!ev1.isDone){
					isAll = false;
				}
			}
		}
		
		if(isAll){
			Debug.Log("Change TO Next State");
			
			// Objects tagged npc_follow_target that carry a ZombieAttractTarget have their die
			// coroutine started before the next wave begins.
			GameObject[] followTargets = GameObject.FindGameObjectsWithTag("npc_follow_target");
			
			if(followTargets!=null && followTargets.Length>0){
				for(int i=followTargets.Length-1;i>=0;i--){
					GameObject go = followTargets[i];
					if(go.GetComponent<ZombieAttractTarget>()!=null){
						StartCoroutine(go.GetComponent<ZombieAttractTarget>().die());
					}
				}
			}
			
			StartCoroutine(OnChangeNextState());
		}
	}
	public void OnExit(){
		if (endlessSniperController != null) {
			// isOver stops a second call to this method or OnMissionFailed from adding stats and
			// rewards twice.
			if(!isOver){
				GameZomSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
				GameZomSetting.GetInstance().playerConfiguration.deaths++;
				GameZomSetting.GetInstance().playerConfiguration.shootHeadCount+=headShotsNum;
				MissionReward reward;
				reward = new MissionReward ();
				reward.lostHP = endlessSniperController.getDamageReceiveRate ();

				reward.resource.gold = 0;
				reward.resource.cash = cashRewards;

				reward.headshots = headShotsNum;
				reward.kills = killZombieNum;
				reward.headshots = headShotsNum;
				// Exp is wave*3 for the wave reached plus the milestone bonuses gathered in
				// OnChangeNextState.
				reward.exp = waveExp + bestExp;

				reward.time = (int)(Time.time - startTime);

				reward.headshotCash = headshotCashRewards;
				reward.wave = wave;
				reward.endlessResource = waveResource + bestWaveResource;
				isOver = true;
				endlessSniperController.ShowFailEffect();
				LevelController.GetInstance ().transmitObject = reward;
				StartCoroutine(LoadScoreLevelDelay(0.0f));
			}
		}
	}
	/// <summary>
	/// Same as OnExit, except that the score level loads after 3.5 seconds instead of at once.
	/// </summary>
	public void OnMissionFailed(){
		if (endlessSniperController != null) {
			if(!isOver){
				GameZomSetting.GetInstance().playerConfiguration.killZombieCount += killZombieNum;
				GameZomSetting.GetInstance().playerConfiguration.deaths++;
				GameZomSetting.GetInstance().playerConfiguration.shootHeadCount+=headShotsNum;
				MissionReward reward;
				reward = new MissionReward ();
				reward.lostHP = endlessSniperController.getDamageReceiveRate ();
				
				reward.resource.gold = 0;
				reward.resource.cash = cashRewards;
				
				reward.headshots = headShotsNum;
				reward.kills = killZombieNum;
				reward.headshots = headShotsNum;
				reward.exp = waveExp + bestExp;
				
				reward.time = (int)(Time.time - startTime);
				
				reward.headshotCash = headshotCashRewards;
				reward.wave = wave;
				reward.endlessResource = waveResource + bestWaveResource;
				isOver = true;
				endlessSniperController.ShowFailEffect();
				LevelController.GetInstance ().transmitObject = reward;
				StartCoroutine(LoadScoreLevelDelay(3.5f));
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if (test) {
			test = false;
		}
	}
}
