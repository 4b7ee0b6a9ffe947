/*
 * Moves the camera to the Player's x and y each frame, leaving its own z untouched.
 */
using UnityEngine;

[System.Serializable]
public class CamFollowplayer : MonoBehaviour {

        public Transform Player;

	public virtual void  Start (){
	}
	
	/// <summary>
	/// LateUpdate runs after every Update, so it reads the player's already-moved position.
	/// </summary>
	public virtual void  LateUpdate (){
                float xpos = Player.position.x;
                Vector3 temp = transform.position;

                temp.x = xpos;
                transform.position = temp;




                float ypos = Player.position.y;
                Vector3 temp2 = transform.position;

                temp2.y = ypos;
                transform.position = temp2;



        }

}
