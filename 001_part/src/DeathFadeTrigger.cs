using UnityEngine;

//sits on the trigger that is switched on while an avatar fades to death, so droplets know whose death they touched
public class DeathFadeTrigger : MonoBehaviour
{
    public PlayerAvatarScript owner;
}
