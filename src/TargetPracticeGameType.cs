using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Data;

/// <summary>
/// Target challenge mode: the pin is placed at the chosen yardage and each shot scores by the ring
/// its resting point falls in, judged by flat distance to the pin.
/// </summary>
public class TargetPracticeGameType : ChallengeGameBehaviour
{
	
	#region Game Type and Target Controls	
    public enum TARGET_DIFFICULTY
	{
        EASY,
        MEDIUM,
        HARD
	}
	
	/// <summary>
	/// Only the material swap uses these; OB_NOGLOW is both the miss state and the idle state
	/// between shots.
	/// </summary>
	private enum TARGET_RINGS
	{
		BULLSEYE,
		RING1,
		RING2,
		OB_NOGLOW
	}	
	
    /// <summary>
    /// Outer ring radius in yards for each difficulty; every scoring ring is a fraction of this
    /// value.
    /// </summary>
    float radiusEasy = 30.0f;
    float radiusMedium = 15.0f;
    float radiusHard = 7.5f;
	
	
	private float bullseyeRadiusYards;
	/// <summary>
	/// Fractions of the outer radius, so on EASY (30 yd) the bullseye is about 10.13 yd and ring 1
	/// about 20.05 yd.
	/// </summary>
	private const float bullseyeRadiusScalar = 0.337524f; // percent of total in yards 2 ft - the other targets intentionally are calculated differently (this was an arbitrary preference)
	
	private float ring01_RadiusYards;
	private const float ring01_RadiusScalar = 0.668431f; // percent of total in yards 2 ft - the other targets intentionally are calculated differently (this was an arbitrary preference)
	
	private float ring02_RadiusYards;
	private const float ring02_RadiusScalar = 1.0f; // total in yards 2 ft - the other targets intentionally are calculated differently (this was an arbitrary preference)
	
	private const int pointsBullseye = 100;
	private const int pointsRing1 = 50;
    private const int pointsRing2 = 25;
	
	private Material ringsNoGlow;
	private Material ringsBullseyeGlow;
	private Material ringsRing1Glow;
	private Material ringsRing2Glow;
	
	private GameObject targetRings;
	#endregion
	
	/// <summary>
	/// Set on the first frame after the simulation completes, so scoring and score-card updates
	/// happen once per shot; cleared by ResetTargetRings.
	/// </summary>
	bool isTargetRingsGlowing = false;

	float preShotTimeSeconds = 5;
	
	// Kitchen timer for pre shot screen
	private CKitchenTimer	ktPreShotTimer;

	private GrassManager.GrassType _savedGroundConditionSetting;
	
	/// <summary>
	/// Guards the mid-flight camera cut so it fires once per turn; SetNextTurn clears it.
	/// </summary>
	bool lateShotCutComplete = false; 
	
    /// <summary>
    /// pin, ktWatchBall and the other members used here must already be set by the base
    /// constructor, since they are used before SetUp runs.
    /// </summary>
    public TargetPracticeGameType(float watchBallTimeSeconds, float winnerScreenTimeSeconds)
	{
        // set the pin and flag
        PinManager pmScript = pin.GetComponent<PinManager>();
        if (pmScript != null)
        {
            pmScript.theGreen.SetActive(false);
            pmScript.yardMarkers.SetActive(false);
            pmScript.pinAndFlag.SetActive(true);
            pmScript.targetRings.SetActive(true);
            pmScript.SetToggleToPin();
        }
		
		
		// load up and stash the materials that may be needed to become and out of being a glow
		ringsNoGlow = Resources.Load ("Targets/TargetEmpty", typeof(Material)) as Material;
		ringsBullseyeGlow = Resources.Load ("Targets/TargetBullseye", typeof(Material)) as Material;
		ringsRing1Glow = Resources.Load ("Targets/TargetRing01", typeof(Material)) as Material;
		ringsRing2Glow = Resources.Load ("Targets/TargetRing02", typeof(Material)) as Material;
		
		// get a hold to the actual gameobject for the rings so we can set materials on it later
		targetRings = pin.GetComponent<PinManager>().targetRings;

        // Override watch ball timer to user preferences
        ktWatchBall.OverideTimerToWaitValue(watchBallTimeSeconds);
        ktWatchWinnerScreen.OverideTimerToWaitValue(winnerScreenTimeSeconds);
		// Intialize pre-shot kitchen timer
		ktPreShotTimer = new CKitchenTimer(preShotTimeSeconds);
		
		// Setup default camera
		golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES);
		
        _challengeOptions.gameObject.SetActive(true);
	}

    protected override CGolfCamera.CAMERA_BEHAVIOR DefaultCameraBehavior
    {
        get
        {
            return CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES;
        }
    }

	public override void SetUp()
	{
        base.SetUp();

        totalRoundsToPlay = (uint)_challengeOptions.GetNumberOfRounds(); //  used for the Track Sheet

        // radii are listed in boomerang total yardage - while we can convert it - we might as well do it here where the math might be slightly easier to read
        float targetYardsTotalRadius = ReturnDifficultyRadius(_challengeOptions.GetDifficultyTarget());
        float yardsToPin = _challengeOptions.GetYardsToPin();
        MovePinToDistance(yardsToPin);

        scoreCard.SetUp(totalRoundsToPlay, players, CGameScoreCard.POINTS_TYPE.POINTS, yardsToPin);
        _challengeLeaderboard.SetUp((uint)_challengeOptions.playersPlaying, true, totalRoundsToPlay, CGameScoreCard.instance.DistanceToPin, false, CGameManager.GAME_RULES_TYPE.None);

        // The mesh is scaled to the ring diameter in metres: EASY gives 30 * 2 * 0.9144 = 54.864.
        // This assumes the ring mesh is one unit across.
        float targetScaleSize = targetYardsTotalRadius * 2 * 0.9144f; // conv x2 yards to feet x meters
        targetRings.transform.localScale = new Vector3(targetScaleSize, targetScaleSize, targetScaleSize);
        // Scoring radii are filled in below, so nothing may score before SetUp finishes.
        ResetTargetRings();

       
        bullseyeRadiusYards = targetYardsTotalRadius * bullseyeRadiusScalar;
        ring01_RadiusYards = targetYardsTotalRadius * ring01_RadiusScalar;
        ring02_RadiusYards = targetYardsTotalRadius * ring02_RadiusScalar;

        uiPillPanel.Setup(CGameManager.GAME_RULES_TYPE.Bullseye);

        // The current grass type is stored before forcing super-soft green so ShutDownCleanUp can
        // put it back.
        _savedGroundConditionSetting = GrassManager.instance.CurrentGrassType;
        CGameManager.instance.UiHolder.GameSettings.SetGroundConditionSuperSoft(true, GrassManager.GrassType.GRASS_TYPE_GREEN);

        uiDialsHUD.SetActive(false);
	}

    protected override void StartActivity()
    {
        base.StartActivity();
        if (activity != null)
        {
            activity.DistanceToTarget = _challengeOptions.GetYardsToPin();
            activity.IsDirty = true;
            DatabaseManager.InsertOrUpdate<Activity>(activity);
        }
    }
	
	public override bool PrepareTee()
	{
		base.PrepareTee();

        tracerManager.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.NONE);

        if (!_roundsAndTurnsView.IsActive())
        {
            _roundsAndTurnsView.Show(true);
            // iPlayerTurn is 1-based, so one is taken off to index players.
            IList<float> trackSheetScores = scoreCard.GetTrackSheetScores(players[(int)iPlayerTurn - 1].playerName);
            _roundsAndTurnsView.SetRoundsAndScores(players[(int)iPlayerTurn - 1].playerName, trackSheetScores, (int)totalRoundsToPlay, CGameScoreCard.POINTS_TYPE.POINTS, iCurrentRound);
        }
		
		// If it is multiplayer, then fill up the unique high score players
		if(gamePlayersType == GAME_TYPE.MULTI_PLAYER)
		{
			int numPlayersListed = players.Count;
			// The mini scoreboard holds at most three rows.
			if(players.Count > 3)
				numPlayersListed = 3;
			for (int i = 0; i < numPlayersListed; ++i)
			{
				string playerName = scoreCard.GetPlayerNameByWinningRank((uint)i + 1);
                float scored = CGameScoreCard.instance.GetHighestScoreByPlayer(playerName);

                string playerScored = scored + " PTS";
				
				_uiMiniScoreBoard.UpdateDataRow(i, 1, playerName);
				_uiMiniScoreBoard.UpdateDataRow(i, 2, playerScored);
			}
		}
		else
		{
			// Else it is a single player game show single player info
            for (int i = 0; i < 3; ++i)
			{
				string date = scoreCard.GetDateAtLeaderboardPlace((uint)i + 1);
				// "InvalidEntry" marks a leaderboard place with no data; that row is blanked
				// rather than left showing old text.
				if(date == CGameScoreCard.invalidEntry)
				{
					_uiMiniScoreBoard.UpdateDataRow(i, 1, "");
				    _uiMiniScoreBoard.UpdateDataRow(i, 2, "" );
				}
				else
				{
	            	_uiMiniScoreBoard.UpdateDataRow(i, 1, date);
	            	_uiMiniScoreBoard.UpdateDataRow(i, 2, scoreCard.GetPlayerScoreAtLeaderboardPlace((uint)i + 1) + " PTS");
				}
        	}
		}
		
		DoPillPreShot(true);

        // Setup camera
        golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
        // Reset camera timer
		ktPreShotTimer.Reset();
		
		uiDialsHUD.SetActive(false);
        uiClubSelect.SetActive(true);
        return true;
	}
	
	public override bool TakeShot()
	{
		if(base.TakeShot())
		{
            _challengeLeaderboard.DisplayScreen(false);
            _uiMiniScoreBoard.Display(false);
            uiPillPanel.gameObject.SetActive(false);
            uiDialsHUD.SetActive(false);
            uiClubSelect.SetActive(false);
            tracerManager.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.ONE);
            return true;
		}
		else
		{
			// While no shot is taken, the pre-shot timer runs; when it expires the static camera
			// is set again each frame.
			ktPreShotTimer.UpdateDeltaTime();
			if(ktPreShotTimer.isDone)
			{
	        	golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
			}
			return false;
		}
 	}
	
	public override bool WatchShot()
	{
		base.WatchShot();

        // Only x and z are used, so ball height does not count toward distance from the pin.
        Vector2 lastShotDistance = new Vector2(pin.transform.position.x, pin.transform.position.z) - new Vector2(currentBall.transform.position.x, currentBall.transform.position.z);
		// Metres to yards: 10 m from the pin gives 10 * 1.09361 = 10.94 yd, compared against the
		// ring radii, which are in yards.
		float yardsFromPin = lastShotDistance.magnitude * 1.09361f; // COnverts back to Yards 2 feet accuracy for scoring

        if (CSimulationManager.instance.isSimulationComplete)
		{
            // happens once upon end of sim testing
            if (!isTargetRingsGlowing)
            {
				// Decelerate the pill
				uiPillPanel.Display(false, Mathf.RoundToInt(UnitsConverter.Instance.GetDistance(CSimulationManager.instance.CalculateDistanceYards(pin.transform.position, currentBall.transform.position))));
                uiDialsHUD.SetActive(true);
				isTargetRingsGlowing = true;
				_leaderboardMenuView.SetDistancePanelsActive(true);
                panelFade.FadeIn();
				
				// Run some bullseye calculations
				int points = 0;
				// Nested tests go from outer to inner ring; a distance equal to a radius falls
				// into the outer band, and one at or past ring02 scores zero.
				if(yardsFromPin < ring02_RadiusYards)
				{						
					if(yardsFromPin < ring01_RadiusYards)
					{
						if(yardsFromPin < bullseyeRadiusYards)
						{
							points = pointsBullseye;
							TargetRingGlow(TARGET_RINGS.BULLSEYE);
						}
						else // yardsFromPin < ring01_RadiusYards and > bullseyeRadiusYards
						{
							points = pointsRing1;
							TargetRingGlow(TARGET_RINGS.RING1);
						}
					}
					else // yardsFromPin < ring02_RadiusYards and > ring01_RadiusYards
					{
						points = pointsRing2;
						TargetRingGlow(TARGET_RINGS.RING2);
					}
				}
				else // yardsFromPin > ring02_RadiusYards
				{
					TargetRingGlow(TARGET_RINGS.OB_NOGLOW);
				}
				// The raw yardage is kept as lastShotScore while points go to the track sheet and
				// challenge score.
				lastShotScore = yardsFromPin;
				
				scoreCard.AddTrackSheetScore(iCurrentRound - 1, iPlayerTurn - 1, points);
				UpdateChallengeScore(points);
				
            	// update the leaderboards
            	_challengeLeaderboard.PopulateLeaderboard(((uint)(players.Count * (iCurrentRound - 1) + iPlayerTurn)), true, CGameScoreCard.POINTS_TYPE.POINTS);
            }
				
            //=============		Then Watch the Ball for a while and allow someone to pinch the ball, if not done:

			// watch the ball for a bit
            ktWatchBall.UpdateDeltaTime();
            if (ktWatchBall.isDone)
            {
                // return the ball to the callee to handle its reset
                ResetTargetRings();
                ktWatchBall.Reset();
                // player has finished with last shot
                return true;
            }
        }

        if (currentBall.GetTrajectory().IsMidFlight(0.6f) && !lateShotCutComplete)
        {
            lateShotCutComplete = true;
            // The predicted resting point's flat distance from the pin, in yards as the rings are
            // scored.
            Vector3 restFromPin = currentBall.GetTrajectory().GetRestingPosition() - pin.transform.position;
            if (new Vector2(restFromPin.x, restFromPin.z).magnitude * 1.09361f < ring02_RadiusYards)
            {
                golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES_ZOOM);
                golfCameraManager.LookAtTarget(true);
            }
            else
            {
                golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES);
                golfCameraManager.LookAtTarget(true);
            }
        }
		// player has not finished with last shot
        return false;
    }
	
    public override bool SetNextTurn()
    {
        lateShotCutComplete = false;
        return base.SetNextTurn();
	}

    private float ReturnDifficultyRadius(TARGET_DIFFICULTY difficulty)
    {
        // Any value not listed gives 0, which makes every ring radius and the target scale 0.
        float returnVal = 0;
        switch (difficulty)
        {
            case TARGET_DIFFICULTY.EASY:
                {
                    returnVal = radiusEasy;
                    break;
                }
            case TARGET_DIFFICULTY.MEDIUM:
                {
                    returnVal = radiusMedium;
                    break;
                }
            case TARGET_DIFFICULTY.HARD:
                {
                    returnVal = radiusHard;
                    break;
                }
        }

        return returnVal;
	}
	
	
	private void ResetTargetRings()
	{
		TargetRingGlow(TARGET_RINGS.OB_NOGLOW);
		isTargetRingsGlowing = false;
	}
	
	private void TargetRingGlow(TARGET_RINGS whichRing)
	{
		switch(whichRing)
		{
			case TARGET_RINGS.OB_NOGLOW:
				targetRings.GetComponent<MeshRenderer>().material = ringsNoGlow;
				break;
			case TARGET_RINGS.BULLSEYE:
				targetRings.GetComponent<MeshRenderer>().material = ringsBullseyeGlow;
				break;
			case TARGET_RINGS.RING1:
				targetRings.GetComponent<MeshRenderer>().material = ringsRing1Glow;
				break;
			case TARGET_RINGS.RING2:
				targetRings.GetComponent<MeshRenderer>().material = ringsRing2Glow;
				break;
		}
	}

	public override void ShutDownCleanUp()
	{
		base.ShutDownCleanUp();
		CGameManager.instance.UiHolder.GameSettings.SetGroundConditionSuperSoft(false, _savedGroundConditionSetting);
	}
}
