/*
 * Moves the player sideways with A and D at 20 units per second and jumps with W, but only while
 * standing on a surface no steeper than maxSlope. Nothing moves while freeze is true.
 */
using UnityEngine;

[System.Serializable]
public class Walk_Basic : MonoBehaviour {


	public bool freeze;
	public bool grounded;
	public float maxSlope = 60;
        public AudioClip Jump;

	
	public virtual void  Start (){
	    
	    }
	
	public virtual void  Update (){
	    
	    if (!freeze){

	    if (Input.GetKey(KeyCode.A)){
	    	if(grounded) {
            Vector3 tempPos = transform.position;
            tempPos.x -= 20 * Time.deltaTime;
            transform.position = tempPos;
		} else {

			Vector3 tempPos2 = transform.position;
            		tempPos2.x -= 20 * Time.deltaTime;
           		transform.position = tempPos2;


		}
		
		}	    
	    if (Input.GetKey(KeyCode.D)){
	    	if(grounded) {
            Vector3 tempPos3 = transform.position;
            tempPos3.x += 20 * Time.deltaTime;
            transform.position = tempPos3;
		} else {

			Vector3 tempPos4 = transform.position;
            		tempPos4.x += 20 * Time.deltaTime;
           		transform.position = tempPos4;


		}

		}
	    
	    if (Input.GetKeyDown(KeyCode.W)){
			if(grounded) {
                rigidbody.drag = 0;
                // The force is applied once, on the key-down frame, and drag is zeroed so that the
                // rise is not damped.
                rigidbody.AddForce(0,1800,0);
                AudioSource.PlayClipAtPoint(Jump, this.transform.position);
			}
            }
	    
	    }
	    
	    
	    
	}
	
	public virtual void  OnCollisionStay (Collision collision){
		
	    foreach(ContactPoint contact in collision.contacts) {

	    // A floor contact whose normal is 10 degrees from up counts as ground; a wall at 90
	    // degrees does not.
	    if (!(Vector3.Angle(contact.normal, Vector3.up) >= maxSlope)){
	    
                rigidbody.drag = 0;
            	grounded=true;
	      
	      }
	      
	    }
	
	}
	
	public virtual void  OnCollisionExit (){
	    // Leaving any collider clears grounded until the next qualifying contact.
	    grounded=false;
	}
}
