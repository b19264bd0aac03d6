/*
 * Turns one player's gamepad into movement, attack, fuze and camera values for the inherited
 * character logic. Start must run first, since it builds from playerNumber the axis names that
 * every getter reads. Movement is the left stick rotated into MyCamera's frame, and the action
 * values are zero unless State is Alive. While dying, Update shrinks the creature, then destroys
 * it and splits the camera once.
 */
using UnityEngine;

public class GamePadCController : CharacterController {
    public Camera MyCamera;
	public PlayerNum playerNumber;
	string inputX;
	string inputY;
	string basicAttack;
	string camX;
	string camY;
	string fuzeInput;
	
    
    public override void Start()
    {
        base.Start();

		// Camera axes are numbered from playerNumber plus one, so an enum value that casts to 0
		// reads "RX1" and "RY1".
		camX = "RX" + ((int)playerNumber + 1);
		camY = "RY" + ((int)playerNumber + 1);
		switch (playerNumber)
		{
            case PlayerNum.one:
                inputX = "Horiz1";
                inputY = "Vert1";
                basicAttack = "BasicAttack1";
                fuzeInput = "FuzeInput1";
				break;
			case PlayerNum.two:
                inputX = "Horiz2";
                inputY = "Vert2";
                basicAttack = "BasicAttack2";
                fuzeInput = "FuzeInput2";
                break;
			case PlayerNum.three:
                inputX = "Horiz3";
                inputY = "Vert3";
                basicAttack = "BasicAttack3";
                fuzeInput = "FuzeInput3";
                break;
			case PlayerNum.four:
                inputX = "Horiz4";
                inputY = "Vert4";
                basicAttack = "BasicAttack4";
                fuzeInput = "FuzeInput4";
                break;
        }
    }

    public override Vector2 GetMovementAxis()
    {
        if (State != SlimeState.Alive)
            return Vector2.zero;

        if (MyCamera == null)
            return Vector2.zero;

        var input = new Vector3(Input.GetAxis(inputX), 0, -Input.GetAxis(inputY));
        if (Input.GetKeyDown(KeyCode.M))
        {
        }
        // TransformDirection applies the camera's full rotation. Keeping only x and z drops any
        // part tilted into y, so a pitched camera yields a shorter vector.
        var forward = MyCamera.transform.TransformDirection(input);
        return new Vector2(forward.x, forward.z);
    }
    public override float GetHitAxis() {
        if (State != SlimeState.Alive)
            return 0;
        return Input.GetAxis(basicAttack);
    }
    public override float GetFuzeAxis()
    {
        if (State != SlimeState.Alive)
            return 0;
        return Input.GetAxis(fuzeInput);
    }
    public override Vector2 GetCamAxis()
    {
        return new Vector2(Input.GetAxis(camY), -Input.GetAxis(camX));
    }

    public override void Update()
    {
        base.Update();

        if(State == SlimeState.Dying)
        {
            dyingTime += Time.deltaTime;

            // Scale falls from 1 to 0 over DeathTime and is then squared. With DeathTime 2 and
            // dyingTime 1 it is 0.5, which squares to 0.25.
            float scale = (DeathTime - dyingTime) / DeathTime;
            scale *= scale;


            if(dyingTime >= DeathTime && !didDestroy)
            {
                Destroy(myCreature.gameObject);

                CameraManager.GET.SplitCamera();

                didDestroy = true;
            }

            myCreature.transform.localScale = startScale * scale;
        }
    }
}
