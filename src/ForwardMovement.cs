/*
 * Moves the player along the chain of track chunks while CharacterController.shouldMoveChar is
 * set. Each frame speed is turned into progress from 0 to 1 through the current chunk. When
 * progress passes 1, one chunk is added to the track, placing the checkpoint chunk once per run
 * when the daily checkpoint manager asks for it. After a chunk change, this object and the camera
 * rotator turn by the new chunk's z angle. FixedUpdate works out the score from distance, kills
 * and soulgems and writes distance and score to StatsManager in steps of logThreshold; OnDisable
 * writes what is left over. Reset needs ChunkManager to already have a current chunk.
 */
using UnityEngine;

public class ForwardMovement : MonoBehaviour
{
 public GameObject orientation;

 #region Instance
 static ForwardMovement instance;
 public static ForwardMovement Instance { get { return instance; } }
 #endregion

 #region Movement variables
 float score;
 float distance;
 float lastLoggedDistance;
 float lastLoggedScore;

 public float orientationTime = 0.5f;
 public float runSpeed = 16;
 public int logThreshold = 100;

 /// <summary>
 /// Starts at -1 and rises once per chunk change, so it is 0 on the first new chunk.
 /// </summary>
 int tutorialProgress = -1;

 float speed;
 float currentSpeed;
 float angle;

 bool onNewChunk;
 float currentLength01;
 bool checkpointPlaced = false;

 int perKillScore;
 int perSoulgemScore;
 int perDistanceUnitScore;
 #endregion

 #region Scene objects
 CharacterController cc;
 ChunkManager chunkManager;
 ForwardMovement forwardMovement;
 DifficultyManager difficultyManager;
 DailyCheckpointManager dailyCheckpointManager;
 Transform player;
 #endregion

 #region Unity
 void Awake()
 {
  instance = this;

  perKillScore = StatsManager.GetStat("PerKillScore");
  perSoulgemScore = StatsManager.GetStat("PerSoulgemScore");
  perDistanceUnitScore = StatsManager.GetStat("PerDistanceUnitScore");

  chunkManager = ChunkManager.Instance;
  cc = CharacterController.Instance;
  difficultyManager = DifficultyManager.instance;
  dailyCheckpointManager = DailyCheckpointManager.Instance;
 }
 #endregion

 public void Reset()
 {
  orientation.transform.localRotation = Quaternion.identity;

  currentLength01 = 0;
  score = 0;
  distance = 0;
  lastLoggedScore = 0;
  lastLoggedDistance = 0;
  speed = runSpeed;
  checkpointPlaced = false;
  angle = chunkManager.currentChunkInfo.zAngle;

  // The player root is this object's grandparent.
  player = transform.parent.parent;

  ChunkManager.PutPlayerOnChunk(player, chunkManager.currentChunk, currentLength01);
 }

 private void FixedUpdate()
 {
  // For example, distance 250 at 1 per unit, 3 kills at 10 and 2 soulgems at 5, times multiplier
  // 2, gives (250 + 30 + 10) * 2 = 580.
  score = (distance * perDistanceUnitScore + StatsManager.GetStat("EnemiesKilled-SESSION") * perKillScore + StatsManager.GetStat("Soulgems-SESSION") * perSoulgemScore) * StatsManager.GetStat("ScoreMultiplier");

  // Distance is written only in whole steps of at least logThreshold, floored.
  if (distance - lastLoggedDistance >= logThreshold)
  {
   StatsManager.IncStat("TravelDistance", (int)Mathf.Floor(distance - lastLoggedDistance), true);
   StatsManager.IncStat("AC_TravelDistance", (int)Mathf.Floor(distance - lastLoggedDistance), true);
   lastLoggedDistance = distance;
  }

  if (score - lastLoggedScore >= logThreshold)
  {
   StatsManager.SetStat("Score", (int)Mathf.Floor(score), true);
   lastLoggedScore = score;
  }
 }

 void Update()
 {
  if (cc.shouldMoveChar)
  {

   // Flying ignores the difficulty speed factor.
   if (cc.HasState(CharacterController.STATE_FLYING))
    currentSpeed = speed;
   else
    currentSpeed = speed * difficultyManager.GameSpeed;

   // Progress is scaled by the chunk's child count: speed 16 with 8 children advances 2 chunk
   // lengths per second, so a chunk takes 0.5 s.
   currentLength01 += currentSpeed / chunkManager.currentChunk.childCount * Time.deltaTime;
   distance += currentSpeed * Time.deltaTime;

   if (currentLength01 > 1)
   {
    onNewChunk = true;
    // Subtracting 1 rather than zeroing keeps the overshoot, so 1.03 becomes 0.03.
    currentLength01--;

    if (dailyCheckpointManager.AddCheckpointNextChunk() && !checkpointPlaced)
    {
     checkpointPlaced = true;
     chunkManager.AddToTrack("CheckPointChunk", true);
     dailyCheckpointManager.SetCheckpointPlaced(true);
    }

    else
     chunkManager.AddToTrack(null, true);
   }

   if (onNewChunk)
   {
    tutorialProgress++;
    onNewChunk = false;
    angle = chunkManager.currentChunkInfo.zAngle;
    // Pre-multiplying turns each transform about this object's forward axis in world space by the
    // negated chunk angle.
    transform.rotation = Quaternion.AngleAxis(-angle, transform.forward) * transform.rotation;
    cc.cameraRotator.rotation = Quaternion.AngleAxis(-angle, transform.forward) * cc.cameraRotator.rotation;

    if (!cc.HasState(CharacterController.STATE_FLYING))
     UpdatePlayerOrientation();
   }

   ChunkManager.PutPlayerOnChunk(player, chunkManager.currentChunk, currentLength01);
  }
 }

 LTDescr orientationDescr;

 public void UpdatePlayerOrientation()
 {
  // The yaw is a scaled curvature: curvature z 200 gives -10 degrees.
  float zAngle = chunkManager.currentChunkInfo.meshCurvature.z * -0.05f;

  // The previous orientation tween is cancelled by id, so only one runs at a time.
  if (orientationDescr != null)
   LeanTween.cancel(orientation, orientationDescr.uniqueId);

  orientationDescr = LeanTween.rotateLocal(orientation, new Vector3(0, zAngle, 0), orientationTime).setEase(LeanTweenType.linear);
 }

 public void PutPlayerOnChunkEnd()
 {
  // Only the visible position eases to 0.95 over 2 s; the tracked progress jumps there at once.
  LeanTween.value(gameObject, TweenPlayerOnChunk, currentLength01, 0.95f, 2).setEase(LeanTweenType.easeOutQuart);
  currentLength01 = 0.95f;
 }

 void TweenPlayerOnChunk(float value)
 {
  ChunkManager.PutPlayerOnChunk(player, ChunkManager.Instance.currentChunk, value);
 }

 public int TutorialProgress { get { return tutorialProgress; } }

 void OnDisable()
 {
  ResetScoreAndDistanceLogging();
 }

 public void ResetScoreAndDistanceLogging()
 {
  // The distance not yet written is flushed, then the score is rebuilt from the session distance
  // stat instead of the local distance.
  StatsManager.IncStat("TravelDistance", (int)Mathf.Floor(distance - lastLoggedDistance), true);
  StatsManager.IncStat("AC_TravelDistance", (int)Mathf.Floor(distance - lastLoggedDistance), true);
  lastLoggedDistance = StatsManager.GetStat("TravelDistance-SESSION");

  score = (lastLoggedDistance * perDistanceUnitScore + StatsManager.GetStat("EnemiesKilled-SESSION") * perKillScore + StatsManager.GetStat("Soulgems-SESSION") * perSoulgemScore) * StatsManager.GetStat("ScoreMultiplier");
  StatsManager.SetStat("Score", (int)Mathf.Floor(score), true);
  lastLoggedScore = score;

 }

 public float CurrentPosition01 { get { return currentLength01; } }
 public void SetSpeed(float value) { speed = value; }

 public void SetSpeedFactor(float value)
 {
  speed = runSpeed * value;
 }

 public void ResetSpeed()
 {
  speed = runSpeed;
 }

 public void ResetSpeedTweened(float duration)
 {
  LeanTween.value(gameObject, SetSpeed, 0, runSpeed, duration);
 }

 public void ResetSpeedTweenedFromCurrentSpeed(float duration)
 {
  LeanTween.value(gameObject, SetSpeed, speed, runSpeed, duration);
 }

 public int Score { get { return (int)score; } }

 public void ResetTutorialProgression()
 {
  tutorialProgress = -1;
 }

 public float GetDistance()
 {
  // Truncated to whole units, then returned as a float.
  return (int)distance;
 }
}
