/*
 * Steps a run through difficulty stages loaded from an XML repository as a chosen stat grows, and
 * raises a game speed multiplier once a second. Update measures the stat from initialStatValue
 * against the current stage's range and advances one stage when it falls outside. After the last
 * stage it wraps to the first and rebases the stat. Mob lists come from a tutorial stage until
 * TutorialDone is set, otherwise from the inspector override or the current stage, and
 * CheckForTraps caches whether that list has trap types. MobsEntry and DifficultyStage need Parse
 * before their mob names or masks are used.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Beebyte.Obfuscator;

[Skip]
public class DifficultyManager : MonoBehaviour {

	private const float INCREASE_TIME_STEP = 1.0f;

	public static DifficultyManager instance;
	public static DifficultyManager Instance {
		get {
			return instance;
		}
	}


	private float maxSpeed;
	private float speedIncreaseRate;
	private float currentGameSpeed = 1f;
	/// <summary>
	/// Stat indexes this array with the DifficultyScalingStat value, so that value must be 0, 1 or
	/// 2.
	/// </summary>
	private string[] possibleStats = {"Score","TravelDistance-SESSION","Soulgems-SESSION"};
	private int statIndex;

	public float GameSpeed {
		get { return this.currentGameSpeed; }
	}

	public string Stat {
		get { return this.possibleStats[statIndex]; }
	}

	public bool overrideDifficulty;
	public Difficulty targetDifficulty;

	public bool overrideMobsType;
	public MobTypeMobPair[] targetMobs;

	public bool useDifficultyIncrease = true;

	private DifficultyStage targetMobsStage;


	private DifficultyStage[] difficultyStages;
	private int currentDifficultyStage;
	private DifficultyStage tutorialMobsStage;
	private int initialStatValue;
	public Difficulty CurrentDifficulty {
		get {
			if (!this.overrideDifficulty) {
				return this.difficultyStages[currentDifficultyStage].stageDifficulty;
			}
			else {
				return this.targetDifficulty;
			}
		}
	}
	public ChunkMap.MobsType CurrentMobsType {
		get {
			if (!this.overrideMobsType) {
				return this.CurrentMobsStage.mask;
			}
			else {
				return this.targetMobsStage.mask;
			}
		}
	}

	private float lastFuzzificationTime;
	private Difficulty currentFuzzyDifficulty;
	/// <summary>
	/// The random roll is cached per frame, so repeated reads within one frame agree.
	/// </summary>
	public Difficulty FuzzyDifficulty {
		get {
			if (!this.overrideDifficulty) {
				this.FuzzifyDifficulty();
				return this.currentFuzzyDifficulty;
			}
			else {
				return this.targetDifficulty;
			}
		}
	}

	public DifficultyStage CurrentDifficultyStage {
		get { return this.difficultyStages[currentDifficultyStage]; }
	}
	
	public DifficultyStage CurrentMobsStage {
		get {
			if (StatsManager.GetStat("TutorialDone") == 0) {
				return tutorialMobsStage;
			} else if (this.overrideMobsType) {
				return this.targetMobsStage;
			}
			else {
				return this.CurrentDifficultyStage;
			}
		}
	}

	public DifficultyStage NextDifficultyStage {
		// Wraps to the first stage after the last.
		get { return this.difficultyStages[(currentDifficultyStage + 1) % this.difficultyStages.Length]; }
	}

	public bool StageHasTraps { get; private set; }



	[Skip]
	void InitializeDifficultyStages() {
		// The difficulty stages are fetched from assets.
		Repository<DifficultyStage> repository = new Repository<DifficultyStage>();
		repository.LoadItemsFromFile("difficultyStages", global::AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.Xml);
		this.difficultyStages = repository.GetItems();
		for (int i = 0; i < this.difficultyStages.Length; ++i) {
			this.difficultyStages[i].Parse();
		}
	}

	void Awake() {
		instance = this;

		// The tutorial stage has a range of 0 to 100000 and no fuzziness.
		tutorialMobsStage = new DifficultyStage(new MobsEntry[]{
			new MobsEntry(
				ChunkMap.MobsType.Mobile, "Draughool"
			),
			new MobsEntry(
				ChunkMap.MobsType.Unbreakable, "WreckingBall"
			),
			new MobsEntry(
				ChunkMap.MobsType.Caster, "DraugrWarlock"
			)
			}); tutorialMobsStage.minStat = 0; tutorialMobsStage.maxStat = 100000; tutorialMobsStage.fuzziness = 0.0f; tutorialMobsStage.Parse();
		this.InitializeDifficultyStages();

		PlayerPrefs.SetInt("SHOW_SPEED",0);

		// The stat is stored as a percentage, so 150 gives a maximum speed of 1.5.
		maxSpeed = StatsManager.GetStat("MaxGameSpeed") / 100f;

		speedIncreaseRate = StatsManager.GetStat("SpeedIncreaseRate");

		statIndex = StatsManager.GetStat("DifficultyScalingStat");
		
		ResetDifficulty();
		if (this.overrideMobsType) {
			List<MobsEntry> mobsEntries = new List<MobsEntry>();
			for (int i = 0; i < this.targetMobs.Length; ++i) {
				mobsEntries.Add(new MobsEntry(this.targetMobs[i].mobType, this.targetMobs[i].mobName));
			}
			this.targetMobsStage = new DifficultyStage(mobsEntries.ToArray());
			this.targetMobsStage.Parse();
		}
	}

	void Start() {
		this.CheckForTraps();
		style.fontSize = 48;
		style.normal.textColor = Color.red;
	}

	void Update() {
		if (this.useDifficultyIncrease == true) {
			if (GameStateManager.Instance.State is GameRunningState) {
				// With a stage range of 0 to 500, a stat of 520 and a baseline of 0, the stage
				// advances. It moves at most one stage per frame.
				if (!this.CurrentDifficultyStage.IsStatInRange(StatsManager.GetStat(this.Stat) - this.initialStatValue)) {
					this.ChangeDifficulty();
				}
			}

		}
	}

	private void FuzzifyDifficulty() {
		if (this.lastFuzzificationTime == Time.time) {
				return;
			}
		this.lastFuzzificationTime = Time.time;

		Difficulty fuzzyDifficulty = this.CurrentDifficulty;

		float fuzzyRoll = UnityEngine.Random.Range(0.0f, 1.0f);
		// With a fuzziness of 0.2, about one roll in five returns the next stage's difficulty.
		if (fuzzyRoll < this.CurrentDifficultyStage.fuzziness) {
			fuzzyDifficulty = this.NextDifficultyStage.stageDifficulty;
		}

		this.currentFuzzyDifficulty = fuzzyDifficulty;
	}

	public void StartSpeedIncrease() {
		this.showSpeedDebug = PlayerPrefs.GetInt("SHOW_SPEED") == 1;
		
		// The coroutines are started by name so that StopSpeedIncrease can stop them by name.
		StartCoroutine("IncreaseSpeed");
		StartCoroutine("CountSecondsSpeedIncreases");
	}
	
	public void StopSpeedIncrease() {
		StopCoroutine("IncreaseSpeed");
		StopCoroutine("CountSecondsSpeedIncreases");
	}
	
	public void ResetTimeScale() {
		Time.timeScale = 1f;
	}
	
	private float secondsSinceRunStarted;

	[Skip]
	public IEnumerator IncreaseSpeed() {
		// Each second adds 1/speedIncreaseRate. A rate of 100 moves speed from 1.0 to 1.5 in about
		// 50 seconds. The final step can overshoot maxSpeed.
		while (this.currentGameSpeed < maxSpeed) {
			yield return new WaitForSeconds(INCREASE_TIME_STEP);
			this.currentGameSpeed += (1 / speedIncreaseRate);
		}
	}
	
	[Skip]
	public IEnumerator CountSecondsSpeedIncreases() {
		while (this.currentGameSpeed < maxSpeed) {
			yield return new WaitForSeconds(INCREASE_TIME_STEP);
			this.secondsSinceRunStarted++;
		}
	}

	bool showSpeedDebug;

	void OnGUI() {
		if (showSpeedDebug) {
			GUI.Label(new Rect(10, 100, 400, 200),secondsSinceRunStarted.ToString(), style);
			GUI.Label(new Rect(10, 200, 400, 200),currentGameSpeed.ToString(), style);
			GUI.Label(new Rect(10, 300, 400, 200),(1+(secondsSinceRunStarted*0.00076923076)).ToString(), style);
		}
	}

	GUIStyle style = new GUIStyle();

	private void ChangeDifficulty() {
		this.currentDifficultyStage++;
		if (this.currentDifficultyStage >= this.difficultyStages.Length) {
			// Rebasing on wrap restarts the range checks from zero stat progress.
			this.currentDifficultyStage = 0;
			this.initialStatValue = StatsManager.GetStat(this.Stat);
		}
		this.CheckForTraps();
	}

	private void CheckForTraps() {
		MobsEntry[] mobsEntries = this.CurrentMobsStage.mobsEntrySet;
		bool trapFound = false;
		for (int i = 0; i < mobsEntries.Length && !trapFound; ++i) {
			// Trap types are recognised by their enum name containing "Trap".
			if (mobsEntries[i].mobsType.ToString().Contains("Trap")) {
				trapFound = true;
			}
		}
		this.StageHasTraps = trapFound;
	}

	public void ResetDifficulty() {
		Time.timeScale = 1f;
		this.currentDifficultyStage = 0;
		this.currentGameSpeed = 1.0f;
		this.initialStatValue = 0;

		// Speed stays at 1 until StartSpeedIncrease runs again.
		this.StopSpeedIncrease();
	}
}


[Skip]
[Serializable]
public class MobsEntry {

	[System.Xml.Serialization.XmlAttributeAttribute] public ChunkMap.MobsType mobsType;
	[System.Xml.Serialization.XmlAttributeAttribute] public String mobsList;
	[System.Xml.Serialization.XmlIgnoreAttribute] public String[] mobs;

	public MobsEntry() {}

	public MobsEntry(ChunkMap.MobsType mType, String mList) {
		this.mobsType = mType;
		this.mobsList = mList;
	}

	public void Parse() {
		// The comma-separated list is split without trimming, so any spaces remain in the names.
		this.mobs = this.mobsList.Split(',');
	}
}

[Skip]
[Serializable]
public class MobTypeMobPair {

	public ChunkMap.MobsType mobType;
	public String mobName;

}

[Skip]
public class DifficultyStage : Stage {
	[Skip]
	[System.Xml.Serialization.XmlAttributeAttribute]
	public Difficulty stageDifficulty;
	[Skip]
	[System.Xml.Serialization.XmlAttributeAttribute]
	public float fuzziness;
	[System.Xml.Serialization.XmlAttributeAttribute]
	public int colorCorrection;
	public MobsEntry[] mobsEntrySet;
	public ChunkMap.MobsType mask;

	public DifficultyStage() {}
	public DifficultyStage(MobsEntry[] mobs) {
		this.mobsEntrySet = mobs;
	}


	/// <summary>
	/// Parses every entry and ORs their mob types into mask.
	/// </summary>
	public void Parse() {
		this.mask = ChunkMap.MobsType.Nothing;
		for (int i = 0; i < this.mobsEntrySet.Length; ++i) {
			this.mobsEntrySet[i].Parse();
			this.mask |= this.mobsEntrySet[i].mobsType;
		}
	}

	// Methods
	public string GetRandomName(ChunkMap.MobsType mobsType) {
		// Returns a random name from the first entry of that type, or an empty string when no
		// entry matches.
		for (int i = 0; i < this.mobsEntrySet.Length; ++i) {
			if (this.mobsEntrySet[i].mobsType == mobsType) {
				return this.mobsEntrySet[i].mobs[UnityEngine.Random.Range(0, this.mobsEntrySet[i].mobs.Length)];
			}
		}
		return string.Empty;
	}

}

[Skip]
public class Stage {
	
	[System.Xml.Serialization.XmlAttributeAttribute]
	public int minStat;
	[System.Xml.Serialization.XmlAttributeAttribute]
	public int maxStat;

	public Stage() {}

	public bool IsStatInRange(int statValue) {
		// The minimum is inclusive and the maximum exclusive: for 0 to 500, 499 is in range and
		// 500 is not.
		if (statValue >= minStat && statValue < maxStat) {
			return true;
		} else {
			return false;
		}
	}

}
