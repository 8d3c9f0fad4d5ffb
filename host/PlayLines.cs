using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// what show prints of player select and of a game: the joined rows, the avatars, the countdowns and the score board
static class PlayLines
{
    public static void Write(TextWriter o, UniversalGameController game)
    {
        MainMenuController m = MainMenuController.Instance;
        if (m != null && m.PlayerSelectScreenParent.activeInHierarchy)
        {
            o.WriteLine("joined: " + string.Join(", ", m.playerSelector.GetComponentsInChildren<PlayerIndicator2>().OrderByDescending(r => r.transform.localPosition.y)
                .Select(r => r.keyColorLabel.GetText() + " " + r.Input.getDescription())) + ", hint " + (m.playerSelector.infoText.gameObject.activeSelf ? "shown" : "hidden"));
        }
        if (game == null)
        {
            return;
        }
        o.WriteLine("avatars: " + string.Join(", ", game.playerAvatars.Concat(game.evilAvatars).Select(a => a.PlayerColor.getName() + " " + (a.gameObject.activeSelf ? State(a.playerBody) : "out")
            + " at (" + (int)a.playerBody.transform.position.x + ", " + (int)a.playerBody.transform.position.y + ")" + (a.playerBody.followers.Count > 0 ? " tail " + a.playerBody.followers.Count : ""))));
        o.WriteLine("dropplets: " + string.Join(", ", GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().GroupBy(d => (d.getOwner() != null ? d.getOwner().PlayerColor.getName() : "White") + " " + d.inkState)
            .Select(g => g.Count() + " " + g.Key)) + ", blasts: " + GlobalPrefabManager.getBlastManager().GetActiveObjects().Count);
        Lines(o, "countdown", game.startCountdownScript.transform.parent.GetComponentsInChildren<DynamicText>());
        ScoreBoardScoreLabels board = game.scoreBoard.scoreLabels;
        if (board.gameObject.activeInHierarchy)
        {
            FreeForAllScoreLabel[] labels = game.scoreBoard.GetComponentsInChildren<FreeForAllScoreLabel>().OrderByDescending(l => l.transform.position.y).ToArray();
            if (labels.Length > 0)
            {
                o.WriteLine("score board: " + string.Join(", ", labels.Select(l => ((PlayerData)l.GetType().GetField("player", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l)).Color.getName()
                    + " " + string.Join(" ", l.GetComponentsInChildren<DynamicText>().Select(t => t.GetText().Trim())))));
            }
            Lines(o, "points to win", board.pointsToWinMessage.GetComponentsInChildren<DynamicText>());
            Lines(o, "restart in", board.finalRestartMessage.counterAddon.GetComponentsInChildren<DynamicText>());
        }
    }

    static string State(PlayerBody body)
    {
        return body.GetType().GetField("state", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(body).ToString();
    }

    static void Lines(TextWriter o, string what, DynamicText[] shown)
    {
        if (shown.Length > 0)
        {
            o.WriteLine(what + ": " + string.Join(" ", shown.Select(t => t.GetText())));
        }
    }
}
