/*
 * Runs the player's melee attack. Start reads the weapon, mutator and item settings from
 * PlayerPrefs. Attack input on the ground sets the animator's "attack" value to the weapon type
 * and marks the controller busy. Damage hits enemies inside a box around spawner, and Refresh ends
 * the attack. Leaving the ground cancels pending invokes and resets the attack at once.
 */
using UnityEngine;

public class MeleeAttack : MonoBehaviour {

	PlatformerController scr;
	bool kach = false;
	public float[] animationLenght;
	public GameObject spawner;
	public int layerid;
	public Texture2D[] icons;
	Animator anim;
	public GUISkin skin;
	public SpriteRenderer redEffect;
	int weaponType;
	bool vampiric=false;
	HitPoints hp;
	float damageMod=1;
	string damageTag=string.Empty;
	float attackSpeed=1;

	void Start () {
		// The stored weapon index starts at 0, so adding 1 keeps an "attack" value of 0 meaning no
		// attack; for example, weapon 0 sets attack 1.
		weaponType=PlayerPrefs.GetInt("weapon")+1;
		// Mutator 3 disables the component, so Update never runs. The rest of Start still runs.
		if (PlayerPrefs.GetInt ("mutator")==3) {
			enabled=false;
		}
		scr = GetComponentInParent<PlatformerController>();
		anim=GetComponentInParent<Animator>();
		// Vampiric mode needs both redEffect and mutator 1. It doubles damage, heals 1 per hit,
		// and tags damage "melee" when the level name contains "hard".
		if (redEffect != null) {
			if (PlayerPrefs.GetInt("mutator")!=1) {
				redEffect.enabled=false;
			} else {
				vampiric=true;
				damageMod=2;
				if (GameObject.Find("pointer").GetComponent<GameLogic>().lvlName.Contains("hard")) {
					damageTag="melee";
				}
			}
		}
		if (PlayerPrefs.GetInt("item")==5) {
			attackSpeed=1.1f;
		}
		hp=GetComponent<HitPoints>();
	}

	void Update () {
		if (Input.GetKey(CustomInput.keys[5]) || Input.GetAxis("Attack")!=0 )
		{
			if (scr.action==false&&scr.onGround&&!(Input.GetKey(CustomInput.keys[8]))&&Input.GetAxis("Jump")==0&&Time.timeScale!=0&&anim.GetBool("ground"))
			{
				anim.SetFloat("roll", 0);
				anim.speed=attackSpeed;
				// When addSpeed has a vertical part it replaces the velocity entirely; otherwise
				// the current vertical velocity is kept.
				if (scr.addSpeed.y!=0)
				{
					GetComponent<Rigidbody2D>().velocity=scr.addSpeed;
				}
				else
				{
					GetComponent<Rigidbody2D>().velocity=new Vector2(scr.addSpeed.x, GetComponent<Rigidbody2D>().velocity.y);
				}
				GetComponent<Animator>().SetFloat("attack", weaponType);
				scr.action=true;
			}
		}
		if (!anim.GetBool("ground")) {
			GetComponentInParent<Animator>().SetFloat("attack", 0);
			// CancelInvoke drops every pending invoke on this component.
			CancelInvoke();
			Refresh();
		}
	}

	public void Damage(string dmg_x_y_pen){
		string[] parts=dmg_x_y_pen.Split('_');
		float hitCount=0;
		Collider2D[] hits;
		// The argument has the form damage_width_height_value, parsed with invariant culture. For
		// example, "2_1.5_0.8_1" with damageMod 2 deals 4 inside a 1.5×0.8 box, and parts[3] goes
		// to TakeDamage as an Int16.
		hits = Physics2D.OverlapBoxAll(spawner.transform.position, new Vector2(System.Convert.ToSingle(parts[1], System.Globalization.CultureInfo.InvariantCulture),System.Convert.ToSingle(parts[2], System.Globalization.CultureInfo.InvariantCulture)), 0f, layerid);
		if (hits.Length>0) {
			Instantiate(Resources.Load("effects/weapon_blink"), new Vector3(spawner.transform.position.x+Random.Range(-0.1f, 0.1f),spawner.transform.position.y+Random.Range(-0.1f, 0.1f), 0f), Quaternion.identity);
		}
		for (int i=0;i<hits.Length;i++) {
			// Only colliders whose HitPoints has ai set take damage.
			if (hits[i].gameObject.GetComponent< HitPoints >() != null && hits[i].gameObject.GetComponent< HitPoints >().ai == true){
		    	hitCount++;
		  		hits[i].GetComponent< HitPoints >().TakeDamage(System.Convert.ToSingle(parts[0], System.Globalization.CultureInfo.InvariantCulture)*damageMod, System.Convert.ToInt16(parts[3]),GetComponentInParent< HitPoints >().id, 0, damageTag);
				if (vampiric) {
					if(hp.currentHP<hp.maxHP){
						hp.Heal(1);
					}
				}
		   	}
		}
	}

	// cancel
	void Refresh(){
		// Animator speed is reset here because an attack may have raised it to 1.1.
		anim.speed=1;
		GetComponentInParent<Animator>().SetFloat("attack", 0);
		if (scr) {
			scr.action=false;
		}
	}

	void OnGUI(){
	}
	
}
