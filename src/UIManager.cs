/*
 * Each frame copies the loop manager's loop count, game state and day progress into the text
 * fields and day bar, and sets its timewarp flag from two toggles. Awake looks both managers up,
 * replacing whatever the inspector held.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    public TextMeshProUGUI loopCount;
    public TextMeshProUGUI gameState;
    public LoopManager _loopManager;
    public PlayerPath _playerPath;

    public Toggle toggle1;
    public Toggle toggle2;
    
    [SerializeField] private ProgressBar dayBar;
    [SerializeField] private ProgressBar bossBar;

    private void Awake() 
    {
        _loopManager = FindObjectOfType<LoopManager>();
        _playerPath = FindObjectOfType<PlayerPath>();
    }
    


    // Update is called once per frame
    void Update()
    {
        // Skipped entirely when Awake found no LoopManager.
        if (_loopManager == null)
            return;

        UpdateUI();
        Timewarp();
    }

    private void UpdateUI()
    {
        loopCount.text = _loopManager.loopCount.ToString();
        gameState.text = _loopManager.gameState.ToString();
        dayBar.current = _loopManager.currentDayProgress;
    }

    private void Timewarp()
    {
        // The first toggle wins if both are on; with neither on, timewarp keeps its last value.
        if(toggle1.isOn == true)
        {
            _loopManager.timewarp = false;
            return;
        }

        if(toggle2.isOn == true)
        {
            _loopManager.timewarp = true;
        }
    }
}
