/*
 * Drives the runner's character as a scene-wide singleton, and keeps ForwardMovement enabled only
 * while it is itself enabled. Awake builds two lookup tables: ability components from the hero
 * holder, keyed by their id, and state components, keyed by type name. Every other call goes
 * through these tables. State changes go through SwitchState, which ends the old state before
 * starting the new one. The character's lane is a cursor over six fixed angles around the track,
 * and laner and cameraLaner are eased onto those angles by coroutines that can be cancelled
 * through stored handles. Reset, DoRevive and SetDead put the model, lane, abilities and power-ups
 * back to known values around a run or a death.
 */
using System.Collections;
using UnityEngine;

[Beebyte.Obfuscator.Skip]
public class CharacterController : MonoBehaviour
{

 #region CONST
 /// <summary>
 /// Six lanes 60 degrees apart cover the full circle, so LANE_ANGLES runs 0, 60, 120, 180, 240,
 /// 300.
 /// </summary>
 const int LANE_ANGLE = 60;
 
 public const string ABILITY_WINGS="Wings";
 public const string ABILITY_BERSERK="Berserk";
 public const string ABILITY_WEAPON="Weapon";
 public const string ABILITY_WEAPON_JUMP = "WeaponFromJump";
 public const string ABILITY_MAGNET="Magnet";
 public const string ABILITY_SHIELD="Shield";
 public const string ABILITY_SHIELD_JUMP="ShieldFromJump";
 public const string ABILITY_MULTIPLIER="Multiplier";
 public const string ABILITY_RUNSTRAFEL="StrafeLeft";
 public const string ABILITY_RUNSTRAFER="StrafeRight";

 /// <summary>
 /// These keys must equal the state components' GetType().ToString() text, because Awake keys
 /// stateDictionary that way, and ToString includes any namespace.
 /// </summary>
 public const string STATE_IDLE = "CharacterIdleState";
 public const string STATE_RUNNING = "CharacterRunningState";
 public const string STATE_FLYING = "CharacterFlyingState";
 public const string STATE_JUMPING = "CharacterJumpingState";
 public const string STATE_JUMPING_DOWN="CharacterJumpDownState";
 public const string STATE_DEAD = "CharacterDeadState";
 public const string STATE_FALL = "CharacterFallState";
 public const string STATE_REVIVE = "CharacterReviveState";

 #endregion

 #region MEMBERS
 [Beebyte.Obfuscator.Skip]
 public static int[] LANE_ANGLES = {0, LANE_ANGLE, LANE_ANGLE * 2, LANE_ANGLE * 3, LANE_ANGLE * 4, LANE_ANGLE * 5};
 
 static CharacterController instance;
 public static CharacterController Instance { get { return instance; } }

 public GameObject shadow;
 public Renderer shadowRenderer;
 public GameObject height;
 public GameObject laner;
 public GameObject cameraLaner;
 public Transform cameraRotator;
 public GameObject cameraHeight;
 public Transform raycastStart;
 public Transform characterStatesHolder;
 [HideInInspector] public HeroInfo info;

 StateBehaviour characterState;
 public StateBehaviour CurrentCharacterState { get { return characterState; } }
 public bool shouldMoveChar = false;
 public float defaultPlayerModelY = -0.3f;

 /// <summary>
 /// Set true for rejumpWindowDuration seconds by StartRejumpWindow; Reset clears it.
 /// </summary>
 bool rejumpAvailable = false;
 public bool rejumpUsed = false;
 public float rejumpWindowDuration = 1f;
 public float resetTweenDuration = 2.4f;

 /// <summary>
 /// Index into LANE_ANGLES, kept in 0..5 by UpdateCursor's wrap.
 /// </summary>
 [HideInInspector] public int laneCursor;
 [HideInInspector] public bool isLocked;

 RaycastHit rch;
 float stepDistance;

 System.Collections.Generic.Dictionary<string, Ability> abilityDictionary;
 Ability[] abilities;

 System.Collections.Generic.Dictionary<string, StateBehaviour> stateDictionary;
 StateBehaviour[] states;

 InstanceManager instanceManager;
 ForwardMovement forwardMovement;
 AnimationManager animationManager;

 public AnimationCurve resetEase;

 #endregion

 #region UNITY

 void Awake()
 {

  instance = this;

  height.transform.localPosition = Vector3.zero;

  abilityDictionary = new System.Collections.Generic.Dictionary<string, Ability>();

  // When two abilities share an id, the first one found is kept and the later one can never be
  // reached by key.
  abilities = HeroManager.Instance.charactersHolder.GetComponents<Ability>();
  for (int i = 0; i < abilities.Length; i++)
   if (!abilityDictionary.ContainsKey(abilities[i].id)) abilityDictionary.Add(abilities[i].id, abilities[i]);

  stateDictionary = new System.Collections.Generic.Dictionary<string, StateBehaviour>();

  // Each state is disabled as it is registered, and afterwards only idle is enabled, so one state
  // component starts active; a CharacterIdleState component must be on the holder or the idle
  // lookup throws.
  states = characterStatesHolder.GetComponents<StateBehaviour>();
  for (int i = 0; i < states.Length; i++)
   if (!stateDictionary.ContainsKey(states[i].GetType().ToString())) {
    stateDictionary.Add(states[i].GetType().ToString(), states[i]);
    stateDictionary[states[i].GetType().ToString()].enabled = false;
   }

  stateDictionary[STATE_IDLE].enabled = true;
  characterState = stateDictionary[STATE_IDLE];

  instanceManager = InstanceManager.Instance;
  forwardMovement = ForwardMovement.Instance;
  animationManager = AnimationManager.Instance;
 }

 #endregion

 public void ResetPlayerModel()
 {
  // Each tween is cancelled before its target is zeroed, so it can't move the model, shadow or
  // laner again on its next update.
  LeanTween.cancel(info.gameObject);
  info.transform.localPosition = Vector3.zero;

  LeanTween.cancel(shadow);
  shadow.transform.localPosition = Vector3.zero;
  shadow.GetComponent<ShadowBehaviour>().Reset();

  // The model holder rests defaultPlayerModelY below its parent rather than at zero, -0.3 units
  // with the default value.
  HeroManager.Instance.charactersHolder.transform.localPosition = Vector3.up * defaultPlayerModelY;

  LeanTween.cancel(laner);
 }

 void OnEnable()
 {
  ForwardMovement.Instance.enabled = true;
 }

 void OnDisable()
 {
  ForwardMovement.Instance.enabled = false;
 }

 public void Reset()
 {
  // info is reloaded first because ResetPlayerModel cancels tweens on info's object.
  info = HeroManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentHero")) as HeroInfo;
  ResetPlayerModel();

  transform.localRotation = Quaternion.identity;
  height.transform.localPosition = Vector3.zero;
  isLocked = false;

  // Only the cursor goes back to lane 0 here; ResetStrafeCharacter is what rotates laner onto the
  // cursor's angle.
  laneCursor = 0;

  rejumpAvailable = false;

  cameraRotator.localRotation = Quaternion.identity;

  Ixviren.Animation.ResetIdleCommand resetIdleCommand = new Ixviren.Animation.ResetIdleCommand();
  animationManager.ExecuteCommand(resetIdleCommand);

  for (int i = 0; i < abilities.Length; i++)
   abilities[i].Reset();

  FXManager.Instance.StopFlyFX();

  CancelLeftSidePowerUps();
  CancelRightSidePowerUps();

  LeanTween.cancel(laner);
  // This also ends strafe tweens, the rejump window and any DisableStrafeCo wait started on this
  // component.
  StopAllCoroutines();
 }

 public void DisableStrafe(string strafeKey)
 {
  StartCoroutine(DisableStrafeCo(strafeKey));
 }

 /// <summary>
 /// Takes both strafe abilities off input and polls once per frame end until strafeKey's ability is
 /// no longer active, then puts both back; a key missing from the table counts as inactive, so both
 /// are resubscribed without waiting.
 /// </summary>
 IEnumerator DisableStrafeCo(string strafeKey)
 {

  UnsubscribeAbility(ABILITY_RUNSTRAFEL);
  UnsubscribeAbility(ABILITY_RUNSTRAFER);

  while (HasActive(strafeKey))
   yield return new WaitForEndOfFrame();

  SubscribeAbility(ABILITY_RUNSTRAFEL);
  SubscribeAbility(ABILITY_RUNSTRAFER);
 }


 /// <summary>
 /// The character snaps to the current lane, while the camera eases back to it over
 /// resetTweenDuration.
 /// </summary>
 public void DoRevive()
 {
  ResetPlayerModel();
  SwitchState(STATE_REVIVE);

  ResetStrafeCharacter();
  ResetStrafeCamera(true);
 }

 /// <summary>
 /// Stops forward motion, stops a pending delayed jump end, and clears both strafes and the magnet.
 /// </summary>
 public void SetDead()
 {
  shouldMoveChar = false;
  StopDelayedJump();

  ResetAbility(ABILITY_RUNSTRAFEL);
  ResetAbility(ABILITY_RUNSTRAFER);
  ResetAbility(ABILITY_MAGNET);
 }

 public bool HasActive(string powerUpKey)
 {
  if (abilityDictionary.ContainsKey(powerUpKey))
   return abilityDictionary[powerUpKey].IsActive;
  else
   return false;
 }

 /// <summary>
 /// Unknown keys throw here, unlike HasActive and ActivateAbility, which ignore them.
 /// </summary>
 public void ResetAbility(string abilityKey)
 {
  abilityDictionary[abilityKey].Reset();
 }

 /// <summary>
 /// Magnet and multiplier form the left group, berserk and wings the right; ResetActivePowerUps
 /// clears all four.
 /// </summary>
 public void CancelLeftSidePowerUps()
 {
  if (HasActive(ABILITY_MAGNET))
   abilityDictionary[ABILITY_MAGNET].Reset();

  if (HasActive(ABILITY_MULTIPLIER))
   abilityDictionary[ABILITY_MULTIPLIER].Reset();
 }

 public void CancelRightSidePowerUps()
 {
  if (HasActive(ABILITY_BERSERK))
   abilityDictionary[ABILITY_BERSERK].Reset();

  if (HasActive(ABILITY_WINGS))
   abilityDictionary[ABILITY_WINGS].Reset();
 }

 public void ResetActivePowerUps()
 {
  if (HasActive(ABILITY_MAGNET))
   ResetAbility(ABILITY_MAGNET);

  if (HasActive(ABILITY_MULTIPLIER))
   ResetAbility(ABILITY_MULTIPLIER);

  if (HasActive(ABILITY_BERSERK))
   ResetAbility(ABILITY_BERSERK);

  if (HasActive(ABILITY_WINGS))
   ResetAbility(ABILITY_WINGS);
 }

 #region DESTROY OBJECTS
 public void BreakObjectInFront(Collider other, bool destroyFX=false, Transform fxLocation=null, Transform fxParent=null)
 {
  instanceManager.DestroyProp(other.transform, destroyFX, fxLocation, fxParent);
 }

 public void BreakObjectInFront(Transform other, bool destroyFX=false, Transform fxLocation=null, Transform fxParent=null)
 {
  instanceManager.DestroyProp(other, destroyFX, fxLocation, fxParent);
 }

 public void BreakObjectsInFront()
 {
  StartCoroutine(BreakObjectsInFrontCoroutine());
 }

 public IEnumerator BreakObjectsInFrontCoroutine()
 {
  // The sweep starts 4.5 units back and moves 5 units further every 0.1 s: -4.5, -9.5 … -39.5
  // gives eight DestroyProps calls over about 0.8 s.
  float destructionDistance = -4.5f;
  CameraMovement.instance.ShakeSimple();
  HUDController.EndShieldOnCollision();
  while (destructionDistance > -40)
  {
   ChunkManager.Instance.DestroyProps(destructionDistance, true, true);
   yield return new WaitForSeconds(0.1f);
   destructionDistance -= 5;
  }
 }
 #endregion

 #region STATE AND ABILITY MANAGEMENT
 public void SwitchState(string stateKey)
 {
  // The old state leaves before the new one enters; stateKey must be registered or the lookup
  // throws.
  characterState.TransitionOut();
  characterState = stateDictionary[stateKey];
  characterState.TransitionIn();
 }

 public int CurrentLaneAngle { get { return LANE_ANGLES[laneCursor]; } }
 public float CurrentZRotation { get { return transform.parent.localRotation.eulerAngles.z; } }

 public void ResetCharacter()
 {
  height.transform.localPosition = Vector3.zero;

  Ixviren.Animation.ResetIdleCommand resetIdleCommand = new Ixviren.Animation.ResetIdleCommand();
  animationManager.ExecuteCommand(resetIdleCommand);

  SwitchState(STATE_IDLE);
 }

 /// <summary>
 /// Compares component references, so this is true only for the exact component registered under
 /// stateKey.
 /// </summary>
 public bool HasState(string stateKey)
 {
  return characterState.Equals(stateDictionary[stateKey]);
 }

 /// <summary>
 /// Unknown keys are skipped without error.
 /// </summary>
 internal void ActivateAbility(string abilityKey, bool increaseStat=true)
 {
  if (abilityDictionary.ContainsKey(abilityKey))
   abilityDictionary[abilityKey].Activate(increaseStat);
 }

 public void SetCooldownAbility(string abilityKey, float cooldownTime)
 {
  if (abilityDictionary.ContainsKey(abilityKey))
   abilityDictionary[abilityKey].SetCooldown(cooldownTime);
 }

 public void SubscribeAbility(string abilityKey)
 {
  InputTriggeredAbility inputTriggeredAbility = (InputTriggeredAbility)abilityDictionary[abilityKey];

  if (inputTriggeredAbility != null)
   inputTriggeredAbility.SubscribeToInput();
 }

 public void UnsubscribeAbility(string abilityKey)
 {
  InputTriggeredAbility inputTriggeredAbility = (InputTriggeredAbility)abilityDictionary[abilityKey];
  if (inputTriggeredAbility != null)
   inputTriggeredAbility.UnsubscribeFromInput();
 }

 public void StopDelayedJump()
 {
  // StopCoroutine by name stops only coroutines that the running-state component started with that
  // same name.
  if (stateDictionary.ContainsKey(STATE_RUNNING))
   stateDictionary[STATE_RUNNING].StopCoroutine("DelayJumpEnd");
 }

 #endregion

 #region DOUBLE JUMP
 public bool HasCharacterOnLand
 {
  // The && stops the cast from running unless the running state is current.
  get { return HasState(STATE_RUNNING) && (stateDictionary[STATE_RUNNING] as CharacterRunningState).HasCharacterOnLand; }
 }

 public void SetRejumpAvailability(bool val)
 {
  rejumpAvailable = val;
 }

 public bool GetRejumpAvailability()
 {
  return rejumpAvailable;
 }

 IEnumerator SetRejumpWindow()
 {
  SetRejumpAvailability(true);
  yield return new WaitForSeconds(rejumpWindowDuration);
  SetRejumpAvailability(false);
 }

 public void StartRejumpWindow()
 {
  StartCoroutine(SetRejumpWindow());
 }
 #endregion

 #region BERSERK
 public void InterruptBerserk()
 {
  (abilityDictionary[ABILITY_BERSERK] as Berserk).Interrupt();
 }

 public Ability GetAbility(string key)
 {
  return abilityDictionary[key];
 }
 #endregion

 #region STRAFE
 Coroutine cameraStrafeCoroutine, characterStrafeCoroutine;

 public void CancelStrafeCharacter()
 {
  if (characterStrafeCoroutine != null)
   StopCoroutine(characterStrafeCoroutine);
 }

 public void CancelStrafeCamera()
 {
  if (cameraStrafeCoroutine != null)
   StopCoroutine(cameraStrafeCoroutine);
 }

 public void ResetStrafeCharacter()
 {
  CancelStrafeCharacter();

  // While the tutorial is unfinished and at least one chunk has been passed, the lane comes from
  // ChunkManager's respawn lane for that progress rather than from the kept cursor.
  if (StatsManager.GetStat("TutorialDone") == 0 && ForwardMovement.Instance.TutorialProgress > 0)
   laneCursor = ChunkManager.Instance.RespawnLane(ForwardMovement.Instance.TutorialProgress);

  laner.transform.localEulerAngles = new Vector3(0, 0, LANE_ANGLES[laneCursor]);
 }

 public void ResetStrafeCamera(bool tween = false)
 {
  CancelStrafeCamera();
  // With tween, the camera eases from its current angle to the lane angle over resetTweenDuration
  // using resetEase; otherwise it snaps.
  if (tween)
   cameraStrafeCoroutine = MoveStrafeTarget(cameraLaner.transform, LANE_ANGLES[laneCursor], resetTweenDuration, resetEase, 0);
  else
   cameraLaner.transform.localEulerAngles = new Vector3(0, 0, LANE_ANGLES[laneCursor]);
 }

 public void MoveStrafeCamera(float value, float duration, AnimationCurve ease, float delay = 0)
 {
  CancelStrafeCamera();
  cameraStrafeCoroutine = MoveStrafeTarget(cameraLaner.transform, value, duration, ease, delay);
 }

 public void MoveStrafeCharacter(float value, float duration, AnimationCurve ease)
 {
  CancelStrafeCharacter();
  characterStrafeCoroutine = MoveStrafeTarget(laner.transform, value, duration, ease, 0);
 }

 Coroutine MoveStrafeTarget(Transform target, float value, float duration, AnimationCurve ease, float delay)
 {
  // Starting by name allows only one argument, so the five values are packed into an object[]
  // whose order MoveStrafeCo unpacks; the returned handle is what the Cancel methods stop.
  return StartCoroutine("MoveStrafeCo", new object[] { target, value, duration, ease, delay });
 }

 [Beebyte.Obfuscator.Skip]
 IEnumerator MoveStrafeCo(object[] parameters)
 {

  Transform target = (Transform)parameters[0];
  float value = (float)parameters[1];
  float duration = (float)parameters[2];
  AnimationCurve ease = (AnimationCurve)parameters[3];
  float delay = (float)parameters[4];

  yield return new WaitForSeconds(delay);

  // The start angle is read after the delay, so the ease begins from wherever the target is at
  // that moment.
  Vector3 initialRotation = target.localEulerAngles;
  Vector3 destinationRotation = new Vector3(0, 0, value);
  float initialTime = Time.time;

  // The loop ends when the time runs out, and t=1 is set after it, so the target rests on the
  // destination angle. Zero duration skips the loop entirely.
  while (Time.time < initialTime + duration)
  {
   target.localEulerAngles = CoreUtils.Ease(initialRotation, destinationRotation, (Time.time - initialTime) / duration, ease);
   yield return null;
  }
  target.localEulerAngles = CoreUtils.Ease(initialRotation, destinationRotation, 1f, ease);

  yield return null;
 }

 int oldLaneCursor;

 public void UpdateCursor(int value)
 {
  oldLaneCursor = laneCursor;
  // Adding the length before the modulo wraps negatives: cursor 0 with value -1 gives (0 - 1 + 6)
  // % 6 = 5, angle 300; this holds for any value of -6 or more.
  laneCursor = (laneCursor + value + LANE_ANGLES.Length) % LANE_ANGLES.Length;
 }

 public void RollbackLaneCursor()
 {
  // Only one step of history is kept, so a second rollback returns to the same lane.
  laneCursor = oldLaneCursor;
 }
 #endregion
}
