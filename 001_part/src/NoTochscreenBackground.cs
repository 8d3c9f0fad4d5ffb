using UnityEngine;

//the background beside the playfield when no touch buttons are in use: a black border as wide as the
//screen height asks for and, in team modes, one panel per team that share the width by the goals or
//walls each team has left
public class NoTochscreenBackground : MonoBehaviour
{
    public BlackBorder blackBorder;
    public RageSpline team1Panel;
    public RageSpline team2Panel;
    public float panelShareChangePerSecond = 0.5f;

    Vector3 fullPanelScale;
    float team1Share = 0.5f;
    float shownTeam1Share = 0.5f;

    //the value at 480 pixels screen height, the one at 1080, in between interpolated and clamped outside
    public static float LerpBlackBorderWithRegardToScreenHeight(float at480, float at1080)
    {
        return Mathf.Lerp(at480, at1080, (Screen.height - 480f) / (1080f - 480f));
    }

    public void CustomStart()
    {
        blackBorder.AdjustToScreenHeight();
        fullPanelScale = team1Panel.transform.localScale;
    }

    public void activate()
    {
        gameObject.SetActive(true);
    }

    public void deactivate()
    {
        gameObject.SetActive(false);
    }

    public void InitializeForNewGame()
    {
        bool teamMode = GlobalData.CurrentModeIsVersusTeamMode();
        team1Panel.gameObject.SetActive(teamMode);
        team2Panel.gameObject.SetActive(teamMode);
        if (teamMode)
        {
            team1Panel.SetFillColor1(GlobalData.Team1.TeamColor.Color);
            team1Panel.RefreshMesh(false, false, false);
            team2Panel.SetFillColor1(GlobalData.Team2.TeamColor.Color);
            team2Panel.RefreshMesh(false, false, false);
        }
        team1Share = 0.5f;
        UpdatePanelPositions(false, true);
    }

    public void UpdatePanelPositions(bool goalsOrWallsChanged, bool immediately)
    {
        if (goalsOrWallsChanged)
        {
            float team1Left = UniversalGameController.Instance.GoalsOrWallsLeftPerTeam(Teams.team1);
            team1Share = team1Left / (team1Left + UniversalGameController.Instance.GoalsOrWallsLeftPerTeam(Teams.team2));
        }
        if (immediately)
        {
            shownTeam1Share = team1Share;
            layPanels();
        }
    }

    void Update()
    {
        if (shownTeam1Share != team1Share)
        {
            float step = panelShareChangePerSecond * Time.deltaTime;
            shownTeam1Share = Mathf.Abs(team1Share - shownTeam1Share) <= step ? team1Share : shownTeam1Share + Mathf.Sign(team1Share - shownTeam1Share) * step;
            layPanels();
        }
    }

    void layPanels()
    {
        team1Panel.transform.localScale = new Vector3(fullPanelScale.x * 2 * shownTeam1Share, fullPanelScale.y, fullPanelScale.z);
        team2Panel.transform.localScale = new Vector3(fullPanelScale.x * 2 * (1 - shownTeam1Share), fullPanelScale.y, fullPanelScale.z);
    }
}
