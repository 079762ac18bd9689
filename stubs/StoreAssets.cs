// Stand-ins for two store assets: Control Freak's CFInput (the touch controls), which hands on to
// Unity's Input, and the player kit's scripts that GameControll reaches on the player, with just the
// members it uses.
using UnityEngine;

public static class CFInput
{
    public static bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
    public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
}

public class StatusC : MonoBehaviour
{
    public float mana = 100;
}

public class CharacterMotorMovement
{
    public float maxForwardSpeed;
}

public class CharacterMotorC : MonoBehaviour
{
    public CharacterMotorMovement movement = new CharacterMotorMovement();
}

public class HealthBarC : MonoBehaviour { }
public class AttackTriggerC : MonoBehaviour { }
public class PlayerAnimationC : MonoBehaviour { }
public class PlayerInputControllerC : MonoBehaviour { }
