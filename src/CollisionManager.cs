/*
 * Routes the player's trigger contacts to handlers chosen by the other collider's tag, and turns
 * them into deaths, enemy kills, pickups, rewards and analytics events. Awake builds a dictionary
 * from tag to handler, and OnTriggerEnter calls whichever handler matches. The tags in killerTags
 * can be moved into a second, inactive dictionary, so god mode and timed invulnerability work by
 * making those tags go unmatched. Lethal handlers share HandleGenericCollision, which either lets
 * an active Berserk absorb the hit or switches the character to its dead state. Weapon kills feed
 * the kill reward, battle-cry and multi-kill counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beebyte.Obfuscator;
using GameAnalyticsSDK;

public class CollisionManager : MonoBehaviour {

		/// <summary>
		/// Signature shared by every handler stored in the two tag dictionaries.
		/// </summary>
		private delegate void CollisionHandler (Collider other);

	/// <summary>
	/// Reward ids looked up in RewardManager for streaks of 2, 3, 4, and 5 or more kills.
	/// </summary>
	private const string R_DOUBLE_KILL				= "R_DOUBLE_KILL";
	private const string R_TRIPLE_KILL				= "R_TRIPLE_KILL";
	private const string R_ULTRA_KILL				= "R_ULTRA_KILL";
	private const string R_KILLING_SPREE			= "R_KILLING_SPREE";

	public static CollisionManager instance;
	
	/// <summary>
	/// Setting this field directly moves no handlers; only SetGodModeStatus does.
	/// </summary>
	public bool godMode;
	public bool newBerserk;
	
	/// <summary>
	/// Active tag-to-handler map read by OnTriggerEnter; each killer tag sits in exactly one of
	/// this map and inactiveCollisions.
	/// </summary>
	private Dictionary<string, CollisionHandler> collisionHandles;
	/// <summary>
	/// Killer handlers parked while the player is invulnerable, keyed by the same tags.
	/// </summary>
	private Dictionary<string, CollisionHandler> inactiveCollisions;
	/// <summary>
	/// Only the environment tags have a category here, matching the only two tags routed to
	/// HandleEnvironmentCollision.
	/// </summary>
	private Dictionary<string, string> gA_DeathCategories;
	
	private float lastKillTime;
	private int multiKillCount;
	
	public float multiKillCooldown = 2f;
	public bool canRewardForEnemeyKill = true;
	/// <summary>
	/// Session kill count at which the next battle cry plays.
	/// </summary>
	private int killedEnemiesTarget;
	private int enemiesTriggered;
	/// <summary>
	/// The trigger count and its random threshold decide when the incoming warning sound plays.
	/// </summary>
	private int enemiesTriggeredTarget;

	private AudioManager audioManager;
	private InstanceManager instanceManager;
	private AnimationManager animationManager;
	private CharacterController characterController;
	private FXManager fxManager;
	private ChunkManager chunkManager;
	private RewardManager rewardManager;
	private ShowRewardLabel rewardLabel;
	
	
	[Skip]
	void Awake() {
		instance = this;
		this.collisionHandles = new Dictionary<string, CollisionHandler> {
			{"EnvironmentNature", HandleEnvironmentCollision},
			{"EnvironmentMade", HandleEnvironmentCollision},
			{"Enemy", HandleEnemyCollision},
			{"Projectile", HandleProjectileCollision},
			{"Fall", HandleFallCollision},
			{"Collectable", HandleCollectableCollision},
			{"Trigger", HandleTriggerCollision},
			{"TriggerDestructible", HandleTriggerCollision},
			{"Animation", HandleAnimationCollision},
			{"Checkpoint", HandleCheckpointCollision},
			{"DailyRewardCollectable", HandleDailyRewardCollectableCollision}
		};

		gA_DeathCategories = new Dictionary<string, string>{
			{"EnvironmentNature", "environment_nature"},
			{"EnvironmentMade", "environment_made"}
		};

		this.inactiveCollisions = new Dictionary<string, CollisionHandler>();


		// Applies the inspector value at startup; with godMode on, the killer tags are parked at
		// once.
		SetGodModeStatus(godMode);

		// Integer Random.Range excludes its maximum, so with 10 session kills and a range of 3 to
		// 6 the target is 13, 14 or 15.
		killedEnemiesTarget = StatsManager.GetStat("EnemiesKilled-SESSION") + Random.Range(StatsManager.GetStat("BattlecryTriggerMin"), StatsManager.GetStat("BattlecryTriggerMax"));
		enemiesTriggered = 0;
		enemiesTriggeredTarget = Random.Range(StatsManager.GetStat("IncomingTriggerMin"), StatsManager.GetStat("IncomingTriggerMax"));
	}
	
	[Skip]
	private readonly string[] killerTags = new string[] {
		"EnvironmentNature",
		"EnvironmentMade",
		"Enemy",
		"Projectile",
		"Fall"
	};
	
	void Start() {
		this.audioManager = AudioManager.instance;
		this.instanceManager = InstanceManager.Instance;
		this.animationManager = AnimationManager.Instance;
		this.characterController = CharacterController.Instance;
		this.fxManager = FXManager.Instance;
		this.chunkManager = ChunkManager.Instance;
		this.rewardManager = RewardManager.Instance;
		this.rewardLabel = ShowRewardLabel.Instance;
	}


	/// <summary>
	/// A kill within multiKillCooldown seconds of the previous one extends the streak, and a later
	/// kill restarts it at 1. With a cooldown of 2, kills at 0, 1.5 and 3.0 give counts 1, 2 and 3,
	/// and a kill at 6.0 gives 1. The count has no cap, so every further kill in a long streak pays
	/// the killing-spree reward again.
	/// </summary>
	public void CheckMultiKill() {
		if (!this.canRewardForEnemeyKill)
			return;

		float timeNow = Time.time;
		if (multiKillCount == 0 || (timeNow - lastKillTime) < multiKillCooldown) {
			multiKillCount++;
		}
		else {
			multiKillCount = 1;
		}
		lastKillTime = timeNow;

		if (multiKillCount > 1) {
			RewardMultiKill(multiKillCount);
		}
	}


	/// <summary>
	/// Chooses the reward, announcer clip and combo stat from the streak length. Counts of 5 and
	/// above all share the killing-spree entries. The title label is shown before the reward is
	/// given.
	/// </summary>
	public void RewardMultiKill(int killCount) {
		if (killCount < 2)
			return;

		Reward reward = null;
		AudioClip audio = null;
		if (killCount == 2) {
			reward = rewardManager.GetRewardById(R_DOUBLE_KILL);
			audio = audioManager.doubleKill;
			StatsManager.IncStat("ComboDouble", 1);
		} else if (killCount == 3) {
			reward = rewardManager.GetRewardById(R_TRIPLE_KILL);
			audio = audioManager.tripleKill;
			StatsManager.IncStat("ComboTriple", 1);
		} else if (killCount == 4) {
			reward = rewardManager.GetRewardById(R_ULTRA_KILL);
			audio = audioManager.ultraKill;
			StatsManager.IncStat("ComboUltra", 1);
		} else if (killCount >= 5) {
			reward = rewardManager.GetRewardById(R_KILLING_SPREE);
			audio = audioManager.killingSpree;
			StatsManager.IncStat("ComboSpree", 1);
			StatsManager.IncStat("AC_ComboSpree", 1);
		}

		rewardLabel.ShowTitleReward(reward.title, reward.value.ToString(), reward.iconId);
		reward.Give();
		audioManager.PlayAnnouncer(audio);
	}
	
	/// <summary>
	/// Moving handlers between maps keeps OnTriggerEnter unaware of god mode.
	/// </summary>
	public void SetGodModeStatus(bool value) {
		this.godMode = value;
		if (!this.godMode) {
			SubscribeToKillers();
		}
		else {
			UnsubscribeFromKillers();
		}
	}
	
	/// <summary>
	/// The early return stops a timed invulnerability from restoring killers while god mode is on.
	/// </summary>
	public void SubscribeToKillers() {
		if (this.godMode)
			return;

		for (int i = 0; i < killerTags.Length; i++) {
			if (this.inactiveCollisions.ContainsKey(killerTags[i])) {
				collisionHandles.Add(killerTags[i], inactiveCollisions[killerTags[i]]);
				inactiveCollisions.Remove(killerTags[i]);
			}
		}
	}
	
	/// <summary>
	/// Runs whatever godMode is. Tags already parked are skipped, so repeated calls add no
	/// duplicates.
	/// </summary>
	public void UnsubscribeFromKillers() {
		for (int i = 0; i < killerTags.Length; i++) {
			if (this.collisionHandles.ContainsKey(killerTags[i])) {
				this.inactiveCollisions.Add(killerTags[i], collisionHandles[killerTags[i]]);
				this.collisionHandles.Remove(killerTags[i]);
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		// Tags that have no entry, including killer tags that are parked, are ignored.
		if (collisionHandles.ContainsKey(other.tag)) {
			collisionHandles[other.tag](other);
		}
	}

	public void Reset() {
		GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// Takes one reward from the enemy's pool and gives it RewardMultiplier times, then resets the
	/// multiplier to 1 so it covers a single kill. With a value of 50 and a multiplier of 3, the
	/// label reads "+50 x3" and Give runs three times. Rewards with zero value are still given,
	/// only without a label.
	/// </summary>
	public void RewardForKilledEnemy(EnemyInfo enemyInfo) {
		Reward reward = rewardManager.GetRewardFromPool(enemyInfo.killRewardPool);
		if (reward == null)
			return;

		if (reward.value > 0) {
			string floatScore = string.Format("+{0}", reward.value);
			if (rewardManager.RewardMultiplier > 1)
				floatScore = string.Format("{0} x{1}", floatScore, rewardManager.RewardMultiplier);

			rewardLabel.ShowFloatingReward(floatScore, reward.iconId);
		}

		for(int i = 0; i < rewardManager.RewardMultiplier; i++)
			reward.Give();

		rewardManager.RewardMultiplier = 1;
	}

	/// <summary>
	/// Returns true only when the hit killed the player. Nothing happens outside GameRunningState
	/// or while the character is already dead or falling. An active Berserk absorbs the hit: it
	/// records stats, plays sounds and haptics, interrupts Berserk and returns false, so callers
	/// skip their death effects and analytics.
	/// </summary>
	private bool HandleGenericCollision(Collider other) {
		if(!(GameStateManager.Instance.State is GameRunningState))
			return false;

		if (!characterController.HasState("CharacterDeadState") && !characterController.HasState("CharacterFallState")) {
			if (characterController.HasActive("Berserk")) {
				StatsManager.IncStat("Berserks", 1);
				StatsManager.IncStat("AC_Berserks", 1);
				StatsManager.IncStat("Berserks" + other.tag, 1);
				audioManager.PlayBerserkHit();
				audioManager.PlayWound();

				characterController.InterruptBerserk();
				TouchSenseManager.StopEffect();
				TouchSenseManager.PlayEffect(TouchSenseManager.Instance.berserkImpact);
			} else {
				// A death during a strafe rolls the lane cursor back before the dead state is
				// entered.
				if (characterController.HasActive("StrafeLeft") || characterController.HasActive("StrafeRight")) {
					characterController.RollbackLaneCursor();
				}
				StatsManager.IncStat("Deaths" + other.tag, 1);

				// The AC_ death stat is only incremented when it already exists.
				if(StatsManager.HasStat("AC_Deaths" + other.tag))
					StatsManager.IncStat("AC_Deaths" + other.tag, 1);

				fxManager.EmitParticles(ObjectMaterial.ParticleTypes.GenericDeath, 0f);
				characterController.SwitchState("CharacterDeadState");
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Must run as a coroutine. With t of zero or less, the killers stay parked until
	/// SubscribeToKillers is called elsewhere. Otherwise they return after t seconds, unless god
	/// mode is on by then.
	/// </summary>
	private IEnumerator MakeInvulnerable(float t = 0) {
		UnsubscribeFromKillers();
		if (t > 0) {
			yield return new WaitForSeconds(t);
			SubscribeToKillers();
		}
	}

	private void HandleAnimationCollision(Collider other) {
		var enemyAnimation = other.GetComponent<EnemyAnimation>();
		enemyAnimation.AnimateAttack();
	}

	/// <summary>
	/// Objects without ChunkObjectInfo are logged and otherwise ignored, so they cannot kill. The
	/// death animation is set before the generic check, even when Berserk then absorbs the hit.
	/// </summary>
	private void HandleEnvironmentCollision(Collider other) {
		var prefabRoot = GetPrefabRoot(other);

		var chunkObjectInfo = prefabRoot.GetComponent<ChunkObjectInfo>();
		if (chunkObjectInfo == null) {
			Debug.Log("!!! Prefab " + other.name + " is missing <ChunkObjectInfo>");
			return;
		}
		this.animationManager.SetDeathAnimation(chunkObjectInfo.deathAnimation);
		TouchSenseManager.PlayEffect(TouchSenseManager.Instance.environmentCollision);

		if (HandleGenericCollision(other)) {
			fxManager.EmitParticles(ObjectMaterial.ParticleTypes.GenericDeath, 0f);
			GameAnalytics.NewDesignEvent(string.Format("death:{0}:{1}:{2}", chunkManager.CurrentPlayerMap, gA_DeathCategories[other.tag], GetPrefabName(other)));
		}
	}


	/// <summary>
	/// Default enemies die when Weapon or WeaponFromJump is active, and clearing
	/// callDefaultBehaviour then spares the player. Without a weapon they go through the generic
	/// death check. Exploding enemies are always broken and deactivated, but callDefaultBehaviour
	/// stays true, so the player can still die or spend Berserk on them.
	/// </summary>
	private void HandleEnemyCollision(Collider other) {
		var enemyRoot = GetPrefabRoot(other);
		var enemy 		= enemyRoot.GetComponent<Enemy>();
		var enemyInfo = enemyRoot.GetComponent<EnemyInfo>();
		animationManager.SetDeathAnimation(enemyInfo.deathAnimation);

		bool callDefaultBehaviour = true;
		switch (enemy.interactionType) {
			case Enemy.InteractionType.Default:
				if (characterController.HasActive("Weapon") || characterController.HasActive("WeaponFromJump")) {
					audioManager.PlayEnemyWeaponHit(enemyRoot.gameObject, characterController.HasActive("Berserk"));
					audioManager.PlayEnemyHit(enemyInfo, 1.2f);
					enemyInfo.IncrementStats();
					characterController.BreakObjectInFront(enemyRoot, true, fxManager.fxPivot, fxManager.fxPivot);
					characterController.ResetAbility("Weapon");
					characterController.ResetAbility("WeaponFromJump");

					// CheckMultiKill applies the same flag itself, while ManageBattlecry ignores
					// it.
					if(canRewardForEnemeyKill)
						RewardForKilledEnemy(enemyInfo);

					ManageBattlecry();
					CheckMultiKill();

					callDefaultBehaviour = false;
					TouchSenseManager.PlayEffect(TouchSenseManager.Instance.weaponHit);
				}
				break;
			case Enemy.InteractionType.Exploding:
				StatsManager.IncStat("EnemiesExplodingKilled", 1);
				StatsManager.IncStat("AC_EnemiesExplodingKilled", 1);
				characterController.BreakObjectInFront(enemyRoot, true, other.transform, null);
				enemy.Deactivate();
				CameraMovement.ShakeCamera(0.1f, 0.1f, 0.2f, false);
				audioManager.PlayExplosion();
				TouchSenseManager.PlayEffect(TouchSenseManager.Instance.explodingEnemyCollision);
				break;
		}

		if (callDefaultBehaviour && HandleGenericCollision(other)) {
			fxManager.EmitParticles(ObjectMaterial.ParticleTypes.GenericDeath, 0f);
			GameAnalytics.NewDesignEvent(string.Format("death:{0}:{1}:{2}", chunkManager.CurrentPlayerMap, enemy.GAEventName, GetPrefabName(other)));
			TouchSenseManager.PlayEffect(TouchSenseManager.Instance.enemyCollision);
		}
	}


	/// <summary>
	/// Falls bypass HandleGenericCollision, so neither Berserk nor the game-state check applies.
	/// </summary>
	private void HandleFallCollision(Collider other) {
		if (!characterController.HasState("CharacterDeadState") && !characterController.HasState("CharacterFallState")) {
			characterController.SwitchState("CharacterFallState");
			GameAnalytics.NewDesignEvent(string.Format("death:{0}:fall:{1}", chunkManager.CurrentPlayerMap, GetPrefabName(other)));
		}
	}

	/// <summary>
	/// The projectile is broken in every case. A shield from either source blocks it and resets
	/// both shield abilities.
	/// </summary>
	private void HandleProjectileCollision(Collider other) {
		var projectileRoot	= GetPrefabRoot(other);
		var projectile	= projectileRoot.GetComponent<ProjectileInfo>();
		animationManager.SetDeathAnimation(projectile.deathAnimation);
		characterController.BreakObjectInFront(projectileRoot, false, null, null);

		if (characterController.HasActive("Shield") || characterController.HasActive("ShieldFromJump")) {
			characterController.ResetAbility("Shield");
			characterController.ResetAbility("ShieldFromJump");
			audioManager.PlayProjectileImpact(projectile, characterController.info.material);
			fxManager.EmitParticles(ObjectMaterial.ParticleTypes.DefendedProjectile, 0f);
			StatsManager.IncStat("ProjectileBlocks", 1);
			StatsManager.IncStat("AC_ProjectileBlocks", 1);
			TouchSenseManager.PlayEffect(TouchSenseManager.Instance.shieldBlock);
		}
		else if (HandleGenericCollision(other)) {
			fxManager.EmitParticles(ObjectMaterial.ParticleTypes.KilledByProjectile, 0f);
			GameAnalytics.NewDesignEvent(string.Format("death:{0}:projectile:{1}", chunkManager.CurrentPlayerMap, GetPrefabName(other)));
			TouchSenseManager.PlayEffect(TouchSenseManager.Instance.projectileCollision);
		}
	}


	/// <summary>
	/// Unlike ordinary collectables, this acts on the collider's own object rather than the prefab
	/// root, and passes true to DestroyProp.
	/// </summary>
	private void HandleDailyRewardCollectableCollision(Collider other)
	{
		Debug.Log(" ------------------   " + other.name);
		other.GetComponent<CollectableInfo>().PickUp();
		instanceManager.DestroyProp(other.transform, true, null, null);
	}


	/// <summary>
	/// Pickup and removal act on the prefab root found by GetPrefabRoot.
	/// </summary>
	private void HandleCollectableCollision(Collider other) {
		var prefabRoot = GetPrefabRoot(other);
		prefabRoot.GetComponent<CollectableInfo>().PickUp();
		instanceManager.DestroyProp(prefabRoot.transform, false, null, null);
	}

	private void HandleCheckpointCollision(Collider other)
	{
		DailyCheckpointManager.Instance.ReachCheckpoint();
	}
	
	public void HandleTriggerCollisionWhenFlying(Collider other) {
		HandleTriggerCollision(other);
	}
	
	/// <summary>
	/// Every trigger counts toward the warning. With a target of 4, the fourth trigger plays the
	/// warning, clears the counter and draws a new target.
	/// </summary>
	private void HandleTriggerCollision(Collider other) {
		var trigger	= other.GetComponent<TriggerBehaviour>();
		trigger.Activate();

		enemiesTriggered++;
		if (enemiesTriggered >= enemiesTriggeredTarget) {
			enemiesTriggered = 0;
			audioManager.PlayWarning();
			enemiesTriggeredTarget = Random.Range(StatsManager.GetStat("IncomingTriggerMin"), StatsManager.GetStat("IncomingTriggerMax"));
		}

		GameAnalytics.NewDesignEvent("trigger:" + other.name);
	}


	/// <summary>
	/// Climbs the parent chain and returns the child directly beneath the first container named
	/// PropsHolder, Enemies, Projectiles or pathPoint. For PropsHolder/Rock/Mesh, a collider on
	/// Mesh gives Rock. With no such container, the topmost transform is returned.
	/// </summary>
	public Transform GetPrefabRoot(Collider other) {
		Transform result = other.transform;
		for(Transform parent = other.transform.parent; parent != null; parent = parent.parent) {
			if (parent.name.Equals("PropsHolder"))
				return result;

			if (parent.name.Equals("Enemies"))
				return result;

			if (parent.name.Equals("Projectiles"))
				return result;

			if (parent.name.Equals("pathPoint"))
				return result;

			result = parent;
		}

		return result;
	}

	public void ManageBattlecry()
	{
		// Each new target is drawn relative to the current session kill count.
		if (StatsManager.GetStat("EnemiesKilled-SESSION") >= this.killedEnemiesTarget) {
			this.killedEnemiesTarget = StatsManager.GetStat("EnemiesKilled-SESSION") + Random.Range(StatsManager.GetStat("BattlecryTriggerMin"), StatsManager.GetStat("BattlecryTriggerMax"));
			audioManager.PlayBattlecry();
		}
	}

	/// <summary>
	/// Stops only at PropsHolder, so under Enemies or Projectiles the name can belong to an
	/// ancestor above the root found by GetPrefabRoot. prefabRoot starts as the collider's object,
	/// so a name is always returned.
	/// </summary>
	private string GetPrefabName(Collider other) {
		GameObject prefabRoot = other.gameObject;
		for (Transform parent = other.transform.parent; parent != null && !parent.name.Equals("PropsHolder"); parent = parent.parent) {
			prefabRoot = parent.gameObject;
		}

		return prefabRoot != null ? prefabRoot.name : string.Empty;
	}

}
