/*
 * Runs the loop clock. Space toggles between Planning and Looping, and outside Planning
 * dayProgress rises ten units per second, multiplied by warpSpeed while timewarp is set.
 */
using UnityEngine;

public class LoopManager : MonoBehaviour
{
    public enum GameState
    {
        Looping,
        Planning,
        Fighting,
    }

    public int loopCount;

    public float dayProgress;
    public float bossProgress;
    public int currentDayProgress;

    private float dayProgressPerSecond = 10f;

	public bool timewarp;
    public float defaultSpeed;
    public FloatValue warpSpeed;
	public GameState gameState;

    void Awake()
    {
        gameState = GameState.Planning;
    }

    void Update()
    {
        // Input is handled before the Planning check, so a toggle takes effect in the same frame.
        HandleGameStateChange();

        // Only Planning pauses the clock; Looping and Fighting both advance it.
        if (gameState == GameState.Planning)
        {
            return;
        }

        CountTime();
    }

    void HandleGameStateChange()
    {
        if (Input.GetKeyDown(KeyCode.Space) && gameState == GameState.Planning)
        {
            gameState = GameState.Looping;
        }
        else if (Input.GetKeyDown(KeyCode.Space) && gameState == GameState.Looping)
        {
            gameState = GameState.Planning;
        }
    }

    void CountTime()
    {
        // The wrap is checked before adding, so the value can pass 100 for one frame; for example,
        // 99.9 plus 0.5 gives 100.4, which resets to 0 on the next frame.
        if (dayProgress >= 100f)
        {
            dayProgress = 0;
        }

        dayProgress += !timewarp ? Time.deltaTime * dayProgressPerSecond : Time.deltaTime * dayProgressPerSecond * warpSpeed.Value;
        currentDayProgress = Mathf.FloorToInt(dayProgress);
    }
    
}
