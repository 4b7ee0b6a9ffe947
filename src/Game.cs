/*
 * Holds the shared HP and score that Dots and Enemy change, draws the start and mission menus, and
 * turns HP at zero into a death screen. The start menu spawns one doctor and the player. The
 * mission screen loads scene 0, or scenes 1 and 2 once the stored highscore reaches 45 or 100. On
 * death the score is compared with the highscore kept in PlayerPrefs under "unlockables", and a
 * Restart button reloads the current level.
 */
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour {

        public int HP = 3;
        public int score = 0;
        public bool started;
        public GUIText ScoreGUI;
        public GUIText hpGUI;
        public GUISkin customSkin;
        public bool dead = false;
        public GameObject daPlayer;
        public GUIText DeadText;
        public GUITexture DeadBack;
        public int unlocked;
        public GUIText deadText2;
    public GameObject doctor;
	public GameObject Player;
        public bool menu = true;
        public bool missions;

	
	public virtual void  Start (){
            DeadText.enabled = false;
            DeadBack.enabled = false;
            deadText2.enabled = false;
			
			 // Without a saved key, unlocked keeps its serialized value, so the Sewer and Town
			 // gates use that value instead.
			 if(PlayerPrefs.HasKey("unlockables")) unlocked = PlayerPrefs.GetInt("unlockables");
	}
	
	public virtual void  OnGUI (){
            GUI.skin = customSkin;
	
            if(dead){
                // This is drawn in every OnGUI pass while dead, because immediate-mode buttons
                // only exist on the frames they are called.
                if(GUI.Button(new Rect(350,300,100,20),"Restart")){
                    Application.LoadLevel(Application.loadedLevel);}
            }

 
            if(started){
                
                if(menu) { 
                    if (GUI.Button (new Rect (350, 300, 100, 20), "Play")) {
			Instantiate(doctor,new Vector3(110,37,0),Quaternion.identity);
			Instantiate(Player,new Vector3(76,37,0),Quaternion.identity);
			// The player is looked up by tag after spawning so that Update can destroy it once HP
			// runs out.
			daPlayer = GameObject.FindWithTag("Player");
			// Clearing started hides the menu and the title text; menu stays true but is only read
			// while started is true.
			started = false;
			menu = true;
			
                    }
                    
                    if (GUI.Button (new Rect (460, 300, 100, 20), "Missions")) {
                        menu = false;
                        missions = true;
                    }
                }
                
                     if(missions) {
                        if (GUI.Button (new Rect (20, 300, 200, 20), "Mission Select->")) {
                        
                        }
         
                        if (GUI.Button (new Rect (20, 330, 200, 20), "Highscore Required->")) {
                        
                        }

                        if (GUI.Button (new Rect (240, 300, 100, 20), "Prison")) {
                                Application.LoadLevel(0);
                        }
         
                        if (GUI.Button (new Rect (240, 330, 100, 20), "0")) {
                        
                        }

                        if (GUI.Button (new Rect (350, 300, 100, 20), "Sewer")) {
                                // unlocked holds the best score, so the Sewer opens only after a
                                // run of at least 45 dots.
                                if(unlocked>=45) Application.LoadLevel(1);
                        }
         
                        if (GUI.Button (new Rect (350, 330, 100, 20), "45")) {
                        
                        }
                        
                        if (GUI.Button (new Rect (460, 300, 100, 20), "Town")) {
                                if(unlocked>=100) Application.LoadLevel(2);
                        }
         
                        if (GUI.Button (new Rect (460, 330, 100, 20), "100")) {
                        
                        }
                        
                        
                        if (GUI.Button (new Rect (570, 300, 100, 20), "Back")) {
                                missions = false;
                                menu = true;
                        }    
                        
                     }  
             }
	}
	
	public virtual void  Update (){
		
		
			 // Concatenating with an empty string turns the int score into text.
			 ScoreGUI.text = string.Empty + (score);
             hpGUI.text = "HP: " + (HP);
             if(started) {
                DeadText.text="EDWIN";
                deadText2.text = "Highscore: "+unlocked;
             }
		
			if(HP <= 0) {
                                Destroy(daPlayer);
                                dead=true;
                                DeadText.text="Dots Collected: "+score;	
                                // doDead sets HP back to 1, so this branch runs once per death
                                // rather than every frame; dead stays true and keeps the Restart
                                // button shown.
                                doDead();
			}
			
                        if(dead || started){
                        DeadBack.enabled=true;
                        DeadText.enabled=true;
                        deadText2.enabled = true;
                        } else {
                                DeadBack.enabled = false;
                                DeadText.enabled=false;
                                deadText2.enabled = false;
                        }
	}

        public virtual void doDead() {
            // With unlocked at 40 and a score of 47, 47 is saved, the new highscore is shown and
            // the Sewer gate at 45 opens.
            if(score>unlocked){
            unlocked = score;
	    PlayerPrefs.SetInt("unlockables",unlocked);
            deadText2.text="New Highscore: "+score;
            PlayerPrefs.Save();
            HP=1;
            } else {
                deadText2.text="Highscore: "+unlocked;
            HP=1;
            }


        }
}
