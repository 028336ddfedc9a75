/*
 * Draws the match HUD with Unity's immediate-mode GUI: team strength bars, team icons, a round
 * timer, a day/night icon, and a stats table while Tab is held. Start builds the styles and finds
 * the analytics component. OnGUI then reads the live counts and round time from Lycan, Human and
 * GameManager on every GUI event. Holding Tab refreshes scoreBoard from Analytics, then draws a
 * centred background followed by a header row and one row per sorted record.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameUI : MonoBehaviour 
{
    public ScoreBoard scoreBoard = new ScoreBoard();

    [SerializeField]
    private Texture2D scoreHub;
    [SerializeField]
    private Texture2D lycanTeamIcon;
    [SerializeField]
    private Texture2D lycanTeamBar;
    [SerializeField]
    private Texture2D humanTeamIcon;
    [SerializeField]
    private Texture2D humanTeamBar;
    [SerializeField]
    private Texture2D grayBar;
    [SerializeField]
    private Texture2D redBar;
    [SerializeField]
    private Texture2D daylightCycleIcon;
    [SerializeField]
    private Texture2D nightCycleIcon;
    [SerializeField]
    private Texture2D teamCounter;
    [SerializeField]
    private Texture2D alertTeamCounter;
    [SerializeField]
    private Font scoreFont;
    public AnalyticsManager Analytics;

    /// <summary>
    /// Start gives each of these styles its background texture, so a label drawn with string.Empty
    /// and one of them shows only that texture.
    /// </summary>
    protected GUIStyle scoreHubGUI = new GUIStyle();
    protected GUIStyle lycanTeamGUI = new GUIStyle();
    protected GUIStyle humanTeamGUI = new GUIStyle();
    protected GUIStyle lycanTeamBarGUI = new GUIStyle();
    protected GUIStyle humanTeamBarGUI = new GUIStyle();
    protected GUIStyle grayBarGUI = new GUIStyle();
    protected GUIStyle redBarGUI = new GUIStyle();
    protected GUIStyle teamCounterGUI = new GUIStyle();
    protected GUIStyle alertTeamCounterGUI = new GUIStyle();
    private GUIStyle numDisplay;
    private GUIStyle timerDisplay;

    // This is the set number of players, always helps to have a choice of storing this variable here or in the game Mgr script
    private int numPlayers = GameManager.MAX_PLAYERS;
    private int barWidth = 50;
    private static float previousTime = 0;
    // Use this for initialization
    private void Start () 
    {
        numDisplay = new GUIStyle();
        numDisplay.normal.background = Resources.Load<Texture2D>("blackBackground");
        numDisplay.normal.textColor = Color.white;
        numDisplay.font = scoreFont;
        numDisplay.fontSize = 24;
        numDisplay.alignment = TextAnchor.MiddleCenter;

        timerDisplay = new GUIStyle();
        timerDisplay.normal.textColor = Color.white;
        timerDisplay.font = scoreFont;
        timerDisplay.fontSize = 28;
        timerDisplay.alignment = TextAnchor.MiddleCenter;

        scoreHubGUI.normal.background = scoreHub;
        lycanTeamGUI.normal.background = lycanTeamIcon;
        humanTeamGUI.normal.background = humanTeamIcon;
        lycanTeamBarGUI.normal.background = lycanTeamBar;		
        humanTeamBarGUI.normal.background = humanTeamBar;
        grayBarGUI.normal.background = grayBar;
        redBarGUI.normal.background = redBar;
        teamCounterGUI.normal.background = teamCounter;
        alertTeamCounterGUI.normal.background = alertTeamCounter;

        // GameObject.Find matches by object name, so an object named AnalyticsManager must exist
        // when Start runs, or GetComponent is called on null and throws.
        Analytics = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
    }

    private void OnGUI()
    {
        // This is re-read on each call, so the bar lengths and the scoreboard's row count follow
        // GameManager.
        numPlayers = GameManager.MAX_PLAYERS;
        int w = Screen.width;
        int h = Screen.height;

        // Each active member adds barWidth pixels, so 3 lycans give 150.
        int lycanCount = Lycan.ActiveLycans.Count * barWidth;
        int humanCount = Human.ActiveHumans.Count * barWidth;

        // Graphics	
        GUI.Label(new Rect(w * 0.5f - 62, h * 0.08f, (-numPlayers/4) * barWidth, h/20), string.Empty, grayBarGUI);
        // Backdrop widths use integer division: with 16 players, 16/4 = 4 slots of 50, or 200
        // pixels. The lycan backdrop above is negated, so its rect spans leftward from its x.
        GUI.Label(new Rect(w * 0.5f + 102, h * 0.08f, (numPlayers/4) * barWidth, h/20), string.Empty, grayBarGUI);


        // A team turns red while fewer than a quarter of numPlayers are active. The coloured bar
        // is half the pixel count, so 3 lycans give 150/2 = 75 pixels, measured from the
        // backdrop's x.
        if (Lycan.ActiveLycans.Count < numPlayers/4)
        {
            GUI.Label(new Rect(w * 0.5f - 62, h * 0.08f, -lycanCount/2, h/20), string.Empty, redBarGUI);
        }
        else    
        {
            GUI.Label(new Rect(w * 0.5f - 62, h * 0.08f, -lycanCount/2, h/20), string.Empty, lycanTeamBarGUI);
        }

        if (Human.ActiveHumans.Count < numPlayers/4)
        {
            GUI.Label(new Rect(w * 0.5f + 102, h * 0.08f, humanCount/2, h/20), string.Empty, redBarGUI);
        }
        else    
        {
            GUI.Label(new Rect(w * 0.5f + 102, h * 0.08f, humanCount/2, h/20), string.Empty, humanTeamBarGUI);
        }



        GUI.Label(new Rect(w * 0.5f - 78, h * 0.055f, w/16, h/10), string.Empty, lycanTeamGUI);
        GUI.Label(new Rect(w * 0.5f + 28, h * 0.055f, w/16, h/10), string.Empty, humanTeamGUI);

        float locX = w - 70;
        float adjustSize = 32;

        GUI.Label(new Rect(locX, h * 0.14f, adjustSize, h/16), SecondsToString(), timerDisplay);

        // The icon's vertical position scales with round time in both branches: at 3 seconds diff
        // is 0.1 and y is 0.008 of the screen height, and at 30 seconds y is 0.08.
        float diff = Mathf.Max(0, GameManager.currentRoundTime / 30f);
        if (GameManager.CurrentCycle == GameManager.Cycle.LYCANSTRONG)
        {
            // For the first 6 seconds diff stays below 0.2, so the divisors shrink slightly (3
            // seconds gives 14 - 0.6 = 13.4). From 6 seconds on, the fixed w/14 by h/12 size is
            // used.
            if (GameManager.currentRoundTime < 6)
            {
                GUI.Label(new Rect(locX - 18, h * 0.08f * diff, w/(14 - diff * 6), h/(12 - diff * 6)), nightCycleIcon);
            }
            else
            {
                GUI.Label(new Rect(locX - 18, h * 0.08f * diff, w/14, h/12), nightCycleIcon);
            }
        }
        else
        {
            // The daylight icon follows the same scheme, with divisors 18 and 16 and a smaller x
            // offset.
            if (GameManager.currentRoundTime < 6)
            {
                GUI.Label(new Rect(locX - 10, h * 0.08f * diff, w/(18 - diff * 6), h/(16 - diff * 6)), daylightCycleIcon);
            }
            else
            {
                GUI.Label(new Rect(locX - 10, h * 0.08f * diff, w/18, h/16), daylightCycleIcon);
            }
        }

        // This is checked on every OnGUI call, so the table is drawn only while Tab is held, and
        // its data is rebuilt each time.
        if(Input.GetKey(KeyCode.Tab))
        {
            RenderScoreBoard();
        }
    }

    private void RenderScoreBoard()
    {
        scoreBoard.SetFromAnalytics(this.Analytics);
        RenderScoreBoardBackground();
    }

    private void RenderScoreBoardBackground()
    {
        // RowHeight, VRowGap, HRowGap and Width are screen fractions that are turned into pixels
        // below. There are numPlayers rows plus a header, and numPlayers + 2 gaps.
        float height = scoreBoard.RowHeight * (numPlayers + 1); // Need to add 1 for the info row
        height += scoreBoard.VRowGap * (numPlayers + 2); // Add a gap between each row, plus top and bottom, border of box
        height *= Screen.height;

        float width = scoreBoard.HRowGap * 2; // Left and right border of box
        width += scoreBoard.Width;
        width *= Screen.width;

        float scoreBoardLeft = (Screen.width - width) / 2;
        float scoreBoardTop = (Screen.height - height) / 2;

        //Draw background.
        GUI.Label(new Rect(scoreBoardLeft, scoreBoardTop, width, height), string.Empty, numDisplay);

        RenderPlayerRows(scoreBoardTop, scoreBoardLeft);
    }

    private void RenderPlayerRows(float top, float left)
    {
        // The header uses row 0 and each record uses the next row, at y = top + rowIndex *
        // RowHeight * Screen.height. The column widths sum to 0.75 of the screen width.
        List<ScoreRecord> records = scoreBoard.SortedScores();
        string[] titles = new string[] { "Name", "KDR", "Kills", "Deaths", "Highest Kill Streak", "Longest Life", };
        // These widths are indexed in step with titles and must match the widths in
        // RenderPlayerRow, so that the columns line up.
        float[] titleCellScaleWidths = new float[] { 0.15f, 0.05f, 0.1f, 0.1f, 0.20f, 0.15f };

        int rowIndex = 0;

        float x = left;
        float y = top + (rowIndex*scoreBoard.RowHeight*Screen.height);

        for (int i = 0; i < titles.Length; i++)
        {
            GUI.Label(new Rect(x, y,
                titleCellScaleWidths[i]*Screen.width,
                scoreBoard.RowHeight*Screen.height),
                titles[i],
                numDisplay);

            x += titleCellScaleWidths[i] * Screen.width;
        }
        rowIndex += 1;

        foreach (ScoreRecord record in records)
        {
            RenderPlayerRow(record, rowIndex++, top, left);
        }
    }

    private void RenderPlayerRow(ScoreRecord record, int rowIndex, float top, float left) 
    {
        // The cell order must match the header titles. LongestLife goes through SecondsToString,
        // and minutes are not wrapped into hours, so 3725 seconds shows as "62:05".
        string[] scores = new string[] { record.Name, record.KDR.ToString("F"), record.Kills.ToString(), record.Deaths.ToString(), record.HighestKillStreak.ToString(), SecondsToString((float)record.LongestLife.TotalSeconds) };
        float[] scoreCellScaleWidths = new float[] { 0.15f, 0.05f, 0.1f, 0.1f, 0.20f, 0.15f };

        float x = left;
        float y = top + (rowIndex*scoreBoard.RowHeight*Screen.height);

        for (int i = 0; i < scores.Length; i++)
        {
            GUI.Label(new Rect(x, y,
                scoreCellScaleWidths[i]*Screen.width,
                scoreBoard.RowHeight*Screen.height),
                scores[i],
                numDisplay);

            x += scoreCellScaleWidths[i] * Screen.width;
        }
    }

    public static string SecondsToString(float totalSeconds)
    {
        // The cast drops fractions, so 125.7 gives 2 minutes and 5 seconds, or "02:05".
        int currMinutes = ((int)totalSeconds) / 60;
        int currSeconds = ((int)totalSeconds) % 60;

        return string.Format("{0:00}:{1:00}", currMinutes, currSeconds);
    }

    public static string SecondsToString()
    {
        float totalSeconds = GameManager.currentRoundTime;
        int currMinutes = ((int)totalSeconds) / 60;
        int currSeconds = ((int)totalSeconds) % 60;

        return string.Format("{0:00}:{1:00}", currMinutes, currSeconds);
    }

    public void resetTimer()
    {
        // previousTime is static, so this sets one value shared by every InGameUI.
        previousTime = Time.timeSinceLevelLoad;  
    }
}
