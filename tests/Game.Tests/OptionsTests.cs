using UnityEngine;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void CollisionSoundChoiceIsTheInitialSelectionAgainAfterPrefsAreReadBack()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        new GameObject("Collision").AddComponent<CollisionSoundDataController>().reactToSelection(null, 0);
        Engine.Reset();
        Assert.Equal(0, new GameObject("Collision").AddComponent<CollisionSoundDataController>().getInitialSelection());
    }
}
