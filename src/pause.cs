/*
 * Freezes and resumes a fixed set of components on one GameObject by toggling enabled; a disabled
 * MonoBehaviour gets no Update or FixedUpdate calls. init must run first: it probes eight
 * component types and flags each one found at its slot in pauselist. pauseAll and unpauseAll touch
 * only the flagged slots. The constants PATH, PLAYER, GFX and CONTROLLER equal the slots init
 * uses. WALKENM is 1 and FLYENM is 2, while init stores enm_flying at 1 and enm_walking at 2.
 */
using UnityEngine;

public class pause : MonoBehaviour
{
	public bool[] pauselist;
	static public int WALKENM = 1;
	static public int FLYENM = 2;
	static public int PLAYER = 3;
	static public int GFX = 4;
	static public int CONTROLLER = 5;
	static public int PATH = 0;
	public ui_cog uicog;
	public path path_comp;
	public enm_flying enmflying_comp;
	public enm_walking enmwalking_comp;
	public Player player_comp;
	public graphics graphics_comp;
	public controller controller_comp;
	public cannon cannon_comp;
	public cloudspewer cloudspewer_comp;
	// Use this for initialization
	public void init()
	{
		// One slot per component type; pauselist stays null until init runs, so it must precede
		// pauseAll and unpauseAll.
		pauselist = new bool[8];
		// A missing component yields null, which Unity's implicit bool treats as false.
		if (GetComponent<path>())
		{
			pauselist[0] = true;
			path_comp = GetComponent<path>();
		}
		if (GetComponent<enm_flying>())
		{
			pauselist[1] = true;
			enmflying_comp = GetComponent<enm_flying>();
		}
		if (GetComponent<enm_walking>())
		{
			pauselist[2] = true;
			enmwalking_comp = GetComponent<enm_walking>();
		}
		if (GetComponent<Player>())
		{
			pauselist[3] = true;
			player_comp = GetComponent<Player>();
		}
		if (GetComponent<graphics>())
		{
			pauselist[4] = true;
			graphics_comp = GetComponent<graphics>();
		}
		if (GetComponent<controller>())
		{
			pauselist[5] = true;
			controller_comp = GetComponent<controller>();
		}
		if (GetComponent<cannon>())
		{
			pauselist[6] = true;
			cannon_comp = GetComponent<cannon>();
		}
		if (GetComponent<cloudspewer>())
		{
			pauselist[7] = true;
			cloudspewer_comp = GetComponent<cloudspewer>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	public void pauseAll()
	{
		// The null checks skip components destroyed after init flagged them.
		for(int i = 0; i < pauselist.Length; i++)
		{
			if(pauselist[i])
			{
				switch(i)
				{
					case 0:
						if(path_comp != null)
							path_comp.enabled = false;
					break;
					case 1:
						if(enmflying_comp != null)
							enmflying_comp.enabled = false;
					break;
					case 2:
						if(enmwalking_comp != null)
							enmwalking_comp.enabled = false;
					break;
					case 3:
						if(player_comp != null)
							player_comp.enabled = false;
					break;
					case 4:
						if(graphics_comp != null)
							graphics_comp.enabled = false;
					break;
					case 5:
						if(controller_comp != null)
							controller_comp.enabled = false;
					break;
					case 6:
						if(cannon_comp != null)
							cannon_comp.enabled = false;
					break;
					case 7:
						if(cloudspewer_comp != null)
							cloudspewer_comp.enabled = false;
					break;
				}
			}
		}
	}
	public void unpauseAll()
	{
		// Mirrors pauseAll, re-enabling only the slots init flagged.
		for(int i = 0; i < pauselist.Length; i++)
		{
			if(pauselist[i])
			{
				switch(i)
				{
				case 0:
					if(path_comp != null)
						path_comp.enabled = true;
					break;
				case 1:
					if(enmflying_comp != null)
						enmflying_comp.enabled = true;
					break;
				case 2:
					if(enmwalking_comp != null)
						enmwalking_comp.enabled = true;
					break;
				case 3:
					if(player_comp != null)
						player_comp.enabled = true;
					break;
				case 4:
					if(graphics_comp != null)
						graphics_comp.enabled = true;
					break;
				case 5:
					if(controller_comp != null)
						controller_comp.enabled = true;
					break;
				case 6:
					if(cannon_comp != null)
						cannon_comp.enabled = true;
					break;
				case 7:
					if(cloudspewer_comp != null)
						cloudspewer_comp.enabled = true;
					break;
				}
			}
		}
	}
}
