/*
 * Handles the collectible dot. When the player touches it, it plays a sound, jumps to a random
 * spot, adds to the Game score and may roll a boom or a critical bonus. Each Enemy reads boom and
 * destroys itself while it is true, and point sets the score at which another enemy spawns.
 */
using UnityEngine;

[System.Serializable]
public class Dots : MonoBehaviour {

        public GameObject daGame;
        public GameObject Doctor;
        public GameObject theDoctor;
        public int point;
        public int RemoveTimer;
        public GUIText BoomGUI;
        public bool boom = false;
        public AudioClip Hit;

        public Dots() {
           point = 5;
        }
	
	public virtual void  Start (){

                daGame = GameObject.FindWithTag("daGame");
	
	}
	
	public virtual void  Update (){


                if(RemoveTimer>=1) {
                    // The int cast truncates, so while 2 * deltaTime stays below 1 the timer drops
                    // by one per frame; 55 becomes 54, and the message clears after about 55
                    // frames.
                    RemoveTimer = (int)(RemoveTimer - 2 * Time.deltaTime);
                }
                else
                {
                    BoomGUI.text=string.Empty;
                    boom = false;
                }

	}
	
	public virtual void  OnCollisionEnter (Collision collision){
                if(collision.gameObject.tag == "Player") {

                        AudioSource.PlayClipAtPoint(Hit, this.transform.position);

                        transform.position = new Vector3(Random.Range(28,123),Random.Range(40,52),0);
                        daGame.GetComponent<Game>().score++;

                        // This is a 5% roll. It is independent of the critical roll below, so one
                        // pickup can be both a boom and a critical.
                        if(Random.Range(0,100)<5) {
                            BoomGUI.text="BOOM!";
                            boom = true;
                            RemoveTimer = 55;
                        }

                        if(Random.Range(0,100)<7) {
                            BoomGUI.text="CRITICAL SCORE!";
                            // This is added on top of the normal increment, so a critical pickup
                            // is worth 5 in total.
                            daGame.GetComponent<Game>().score += 4;
                            RemoveTimer = 55;
                        }
                        // Each time the score reaches the threshold it rises by 5 and one more
                        // enemy spawns, e.g. at 5, 10, 15; during a boom it waits for a later pickup.
                        if(daGame.GetComponent<Game>().score >= point && !boom) {
                            point+=5;
                            theDoctor = (GameObject)Instantiate(Doctor, new Vector3(Random.Range(99,28),37,0), Quaternion.identity);
                            if(Random.Range(0,100)<50) theDoctor.GetComponent<Enemy>().direction_right=true; else theDoctor.GetComponent<Enemy>().direction_right=false;
                        }
                        
                }
	}
}
