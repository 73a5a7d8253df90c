/*
 * Pans the camera a short way toward the screen quadrant the mouse points into, while angle_flag
 * is on. Each fixed step first re-bases the camera on the panel indices read from PanelSkip. When
 * the pointer then leaves a 200-pixel dead zone in a new quadrant, a one-second glide starts. The
 * glide follows a three-key curve from the camera's current offset to a target set by the
 * pointer's distance from screen centre.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AngulerChange : MonoBehaviour{
	[SerializeField]
	private Camera maincam;
	/// <summary>
	/// Starts at 5, which no quadrant takes, so the first glide sees a change and copies 5 into
	/// last_quadrant, letting both axes move.
	/// </summary>
	private int glide_quadrant = 5;
	[SerializeField]
	private AnimationCurve curve;
	private AnimationCurve curves;
	private float glide_distance;
	private bool go;
	private float time;
	private bool once;
	private float mouse_x;
	private float mouse_y;
	private int quadrant;
	private int last_quadrant;
	/// <summary>
	/// Camera position captured when a glide starts; its offset from the base is where each rebuilt
	/// curve begins.
	/// </summary>
	private Vector3 pos;
	/// <summary>
	/// Shared camera base in world units; glide offsets are added to it.
	/// </summary>
	public static float BasePosition_X;
	public static float BasePosition_Y;
	public bool angle_flag;
	float x,y;
	
	private void Awake() {
		angle_flag = false;
	}
	
	void Start () {
		
		
	}
	
	/// <summary>
	/// While angle_flag is false, FixedUpdate leaves the camera untouched, panel re-base included.
	/// </summary>
	public void Push()
    {
		if (!angle_flag)
        {
			angle_flag = true;
		}
		else
        {
			angle_flag = false;
		}
		
	}
	
	private void FixedUpdate () {
		if(angle_flag){

			// Base shifts by 18.5 per horizontal and 10 per vertical panel step, and the camera
			// snaps there whenever the panel index changes, ending a glide from the old base.
			if (BasePosition_X != 18.5f * PanelSkip.process)
			{
				BasePosition_X = 18.5f * PanelSkip.process;
				maincam.transform.position = new Vector3(AngulerChange.BasePosition_X, AngulerChange.BasePosition_Y, maincam.transform.position.z);
				// Clearing go stops the glide but keeps glide_quadrant, so nothing restarts until
				// the pointer enters another quadrant.
				go = false;
			}
			if (BasePosition_Y != 10f * PanelSkip.process_c)
			{
				BasePosition_Y = 10f * PanelSkip.process_c;
				maincam.transform.position = new Vector3(AngulerChange.BasePosition_X, AngulerChange.BasePosition_Y, maincam.transform.position.z);
				go = false;
			}

			
			UnityEngine.Debug.Log(PanelSkip.process);
			Vector2 MousePos = Input.mousePosition;

				// Input.mousePosition has its origin at bottom-left, so quadrants are 0
				// bottom-left, 1 top-left, 2 top-right, 3 bottom-right.
				if(MousePos.x < Screen.width/2){
				if(MousePos.y < Screen.height/2){
						quadrant = 0;
					}
					else{
						quadrant = 1;
					}
				}

				else{
					if(MousePos.y < Screen.height/2){
						quadrant = 3;
					}
					else{
						quadrant = 2;
					}
				}
				float dead_zone = 200;
				// Pixel distance from screen centre; within 200 pixels no glide starts.
				float dis = Mathf.Sqrt(Mathf.Pow(Screen.width/2f - MousePos.x,2) + Mathf.Pow(Screen.height/2f - MousePos.y,2));
				
				if(dis>dead_zone){
					// Moving within one quadrant never re-aims, so the target stays tied to the
					// pointer position captured below.
					if(glide_quadrant!=quadrant){
					last_quadrant = glide_quadrant; 
					glide_quadrant = quadrant;
					
					go = false;
					once = true;
					if(!go){
						
						glide_distance = dis;
						time = 0f;
						mouse_x = MousePos.x;
						mouse_y = MousePos.y;
						pos = maincam.transform.position;
						x = pos.x;
						y = pos.y;
						
						go = true;	
						UnityEngine.Debug.Log("mouse" + curve.length.ToString());
					}
					UnityEngine.Debug.Log("distance" + dis.ToString());
				
					}
				}

				if(go){
					// Inside FixedUpdate, Time.deltaTime is the fixed step, so the glide lasts one
					// second of those steps.
					time += Time.deltaTime;
					if(time < 1f){
						// Horizontal move runs for the first glide and for left/right and diagonal
						// quadrant changes.
						if(last_quadrant==5 || glide_quadrant==2&&last_quadrant==1 || glide_quadrant==3&&last_quadrant==0 || glide_quadrant==1&&last_quadrant==2 || glide_quadrant==0&&last_quadrant==3 || glide_quadrant==0&&last_quadrant==2 || glide_quadrant==1&&last_quadrant==3 || glide_quadrant==2&&last_quadrant == 0 || glide_quadrant==3&&last_quadrant == 1){
								// 200 pixels per world unit: on a 1920-wide screen, mouse_x 1060
								// gives (1060-960)/200 = 0.5.
								float p = 0 + (-1f * (Screen.width/2f) + mouse_x)/200f;

								// At the one-unit cap the camera moves only if its offset is still
								// short of the cap.
								if(p >= 1f){
									p = 1f;
									if(pos.x - AngulerChange.BasePosition_X < 1f){
										// Flat tangents give an eased path: current offset at 0,
										// 80 percent of the target at 0.5 s, the target at 1 s.
										Keyframe keyFrame1 = new Keyframe(0, pos.x - AngulerChange.BasePosition_X, 0f, 0f);
										Keyframe keyFrame2 = new Keyframe(0.5f, p*0.8f, 0f, 0f);
										Keyframe keyFrame3 = new Keyframe(1, p, 0f, 0f);
										curves = new AnimationCurve(keyFrame1,keyFrame2,keyFrame3);
									
										maincam.transform.position = new Vector3(AngulerChange.BasePosition_X + curves.Evaluate(time),y,pos.z);
										x = maincam.transform.position.x;
									}
								}
								else if(p <= -1f){
									p = -1f;
									if(pos.x - AngulerChange.BasePosition_X >= -1f){
										Keyframe keyFrame1 = new Keyframe(0, pos.x - AngulerChange.BasePosition_X, 0f, 0f);
										Keyframe keyFrame2 = new Keyframe(0.5f, p*0.8f, 0f, 0f);
										Keyframe keyFrame3 = new Keyframe(1, p, 0f, 0f);
										curves = new AnimationCurve(keyFrame1,keyFrame2,keyFrame3);
										
										maincam.transform.position = new Vector3(AngulerChange.BasePosition_X + curves.Evaluate(time),y,pos.z);
										x = maincam.transform.position.x;
									}
								}
								else{
									Keyframe keyFrame1 = new Keyframe(0, pos.x - AngulerChange.BasePosition_X, 0f, 0f);
									Keyframe keyFrame2 = new Keyframe(0.5f, p*0.8f, 0f, 0f);
									Keyframe keyFrame3 = new Keyframe(1, p, 0f, 0f);
									curves = new AnimationCurve(keyFrame1,keyFrame2,keyFrame3);
									
									maincam.transform.position = new Vector3(AngulerChange.BasePosition_X + curves.Evaluate(time),y,pos.z);
									x = maincam.transform.position.x;
								}
							}
						
						
						

						
						// Vertical move runs for the first glide and for up/down and diagonal
						// changes; it uses the x written above, so it must come second.
						if(last_quadrant==5 || glide_quadrant==2&&last_quadrant==3 || glide_quadrant==1&&last_quadrant==0 || glide_quadrant==3&&last_quadrant==2 || glide_quadrant==0&&last_quadrant==1 || glide_quadrant==0&&last_quadrant==2 || glide_quadrant==1&&last_quadrant==3 || glide_quadrant==2&&last_quadrant == 0 || glide_quadrant==3&&last_quadrant == 1){					
								// 100 pixels per unit with a half-unit cap: on a 1080-high screen,
								// mouse_y 590 gives (590-540)/100 = 0.5, which hits the cap.
								float p = 0 + (-1f * (Screen.height/2f) + mouse_y)/100f;
								if(p >= 0.5f){
									p = 0.5f;
									if(pos.y - AngulerChange.BasePosition_Y < 0.5f){
										Keyframe keyFrame1 = new Keyframe(0, pos.y - AngulerChange.BasePosition_Y, 0f, 0f);
										Keyframe keyFrame2 = new Keyframe(0.5f, p*0.8f, 0f, 0f);
										Keyframe keyFrame3 = new Keyframe(1, p, 0f, 0f);
										curves = new AnimationCurve(keyFrame1,keyFrame2,keyFrame3);
										
										maincam.transform.position = new Vector3(x,AngulerChange.BasePosition_Y + curves.Evaluate(time),pos.z);
										y = maincam.transform.position.y;
										return;
									}
								}
								else if(p <= -0.5f){
									p = -0.5f;
									if(pos.y - AngulerChange.BasePosition_Y > -0.5f){
										Keyframe keyFrame1 = new Keyframe(0, pos.y - AngulerChange.BasePosition_Y, 0f, 0f);
										Keyframe keyFrame2 = new Keyframe(0.5f, p*0.8f, 0f, 0f);
										Keyframe keyFrame3 = new Keyframe(1, p, 0f, 0f);
										curves = new AnimationCurve(keyFrame1,keyFrame2,keyFrame3);
										
										maincam.transform.position = new Vector3(x,AngulerChange.BasePosition_Y + curves.Evaluate(time),pos.z);
										y = maincam.transform.position.y;
										return;
									}
								}
								else{
									Keyframe keyFrame1 = new Keyframe(0, pos.y - AngulerChange.BasePosition_Y, 0f, 0f);
										Keyframe keyFrame2 = new Keyframe(0.5f, p*0.8f, 0f, 0f);
										Keyframe keyFrame3 = new Keyframe(1, p, 0f, 0f);
										curves = new AnimationCurve(keyFrame1,keyFrame2,keyFrame3);
										
										maincam.transform.position = new Vector3(x,AngulerChange.BasePosition_Y + curves.Evaluate(time),pos.z);
										y = maincam.transform.position.y;
									return;
								}
							}
					}
					else{
						// The camera then holds until a quadrant or panel change.
						go = false;
					}
				}
			
		}
	}
}
