/*
 * Drives one enemy that walks left or right, mirroring its scale to face its direction, and turns
 * around on a timer and on every collision. Touching the player costs one HP in Game, and the
 * enemy destroys itself whenever the dot reports a boom.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Enemy : MonoBehaviour {

        public int speed = 10;
        public GameObject daGame;
        public int takeTime = 4;
        public GameObject daDot;
        public bool direction_right = true;
        public AudioClip Hit;

        /// <summary>
        /// A coroutine Start caches the scene objects, then runs Patrol for this enemy's whole life.
        /// </summary>
        public virtual IEnumerator Start() {
            daGame = GameObject.FindWithTag("daGame");
            daDot = GameObject.FindWithTag("Dot");
            // Patrol restarts itself endlessly, so this yield never completes.
            yield return StartCoroutine("Patrol");
        }

	
	public virtual void  Update (){

            // Each enemy checks this in its own Update, so all of them are removed while the boom
            // lasts.
            if(daDot.GetComponent<Dots>().boom) {
                Destroy(this.gameObject);
            }

                if(direction_right) {
	                Vector3 tempScale = transform.localScale;
        	        tempScale.x = 1;
	                transform.localScale = tempScale;
                
                 	Vector3 tempPos = transform.position;
                    	tempPos.x += speed * Time.deltaTime;
                    	transform.position = tempPos;
                }
                
                else {
	                Vector3 tempScale = transform.localScale;
        	        tempScale.x = -1;
	                transform.localScale = tempScale;
                
                
                 	Vector3 tempPos = transform.position;
                    	tempPos.x -= speed * Time.deltaTime;
                   	transform.position = tempPos;
                }
	}

        public virtual IEnumerator Patrol() {
        
            yield return new WaitForSeconds(takeTime);
            // Integer Random.Range excludes the upper bound, so the next wait is 2 to 5 seconds.
            takeTime = Random.Range(2,6);
            if(direction_right) direction_right=false; else direction_right=true;
            // Starting a new Patrol instead of looping keeps the turn cycle going, and each call
            // nests inside the previous one.
            yield return StartCoroutine("Patrol");
            
        }
	
	public virtual void  OnCollisionEnter (Collision collision){
            if(direction_right) direction_right = false; else direction_right = true;
                if(collision.gameObject.tag == "Player") {
                        daGame.GetComponent<Game>().HP--;

                        AudioSource.PlayClipAtPoint(Hit, this.transform.position);
                }
	}
}
