using UnityEngine;
using System.Collections.Generic;

//makes the avatars at the current scale: one per player color, or the black ones for the practice modes
public class PlayerAvatarManager
{
    private const int numberOfEvilAvatars = 12;

    private GameObject avatarPrefab;
    private bool evil;
    private List<PlayerAvatarScript> avatars = new List<PlayerAvatarScript>();
    private float pixelsPerWorldUnit;

    public float PixelsPerWorldUnit
    {
        get
        {
            return pixelsPerWorldUnit;
        }
    }

    public PlayerAvatarManager(GameObject avatarPrefab, bool evil)
    {
        this.avatarPrefab = avatarPrefab;
        this.evil = evil;
    }

    public void loadAvatars()
    {
        pixelsPerWorldUnit = GlobalData.getPixelPerWorldUnit();
        foreach (PlayerAvatarScript avatar in avatars)
        {
            Object.Destroy(avatar.gameObject);
        }
        avatars.Clear();

        List<ColorContainer> colors = GlobalColors.getPlayerColorsCopy();
        int count = evil ? numberOfEvilAvatars : colors.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject newAvatar = Object.Instantiate(avatarPrefab) as GameObject;
            PlayerAvatarScript avatar = newAvatar.GetComponent<PlayerAvatarScript>();
            if (evil)
            {
                avatar.setPropertiesAndSetup(GlobalColors.Black);
                avatar.makeEvil();
            }
            else
            {
                avatar.setPropertiesAndSetup(colors[i]);
            }
            newAvatar.SetActive(false);
            avatars.Add(avatar);
        }
    }

    public void deactivateAllAvatars()
    {
        foreach (PlayerAvatarScript avatar in avatars)
        {
            avatar.gameObject.SetActive(false);
        }
    }

    public void notifyOfMoreInkDroppletsProduced()
    {
        foreach (PlayerAvatarScript avatar in avatars)
        {
            avatar.notifyOfMoreInkDroppletsProduced();
        }
    }

    public PlayerAvatarScript getPlayerAvatarForColor(ColorContainer color)
    {
        foreach (PlayerAvatarScript avatar in avatars)
        {
            if (avatar.PlayerColor.sameColor(color))
            {
                return avatar;
            }
        }
        return null;
    }

    public List<PlayerAvatarScript> getPlayerAvatarsCopy()
    {
        return new List<PlayerAvatarScript>(avatars);
    }
}
