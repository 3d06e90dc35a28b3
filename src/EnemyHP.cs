/*
 * Tracks one enemy's health, health bar and death. Awake registers the enemy in GameVars, scales
 * max HP by the level and prepares a hidden coin. ChangeHP applies damage or healing and resizes
 * the bar. Update tints the bar, and the first frame with HP at or below zero runs the death
 * sequence once, guarded by deathCheck, which EnemyAI also reads to stop moving. OnDestroy undoes
 * the registration and releases the enemy's share of its type's sound source.
 */
using UnityEngine;

public class EnemyHP : MonoBehaviour {

	private static GameObject Root;
    public float maxHP = 100.0f;
    public float curHP = 100.0f;

    private float maxBar;
    private float tParam;

    private float enemyPrc;

	public GameObject hpBar;

	public Color MaxDamageColor = Color.red;
	public Color MinDamageColor = Color.green;
	
	public AudioClip[] deathSounds;
	
	public bool deathCheck;

    private AudioSource deathSoundSource;
    private AudioSource enemySoundSource;
	private UISprite hpBarSprite;
	private GameObject tmpCoin;
	
	private GameObject deathAnimation;
	
	private void Awake()
	{
		Root = GameObject.Find("UI Root");
       

        // The enemy is registered here and removed from the list in OnDestroy. EnemyCount is
        // decremented on death, or on destroy for an enemy that never died (one that left by the finish).
        GameVars.EnemyList.Add(this.gameObject);
		GameVars.EnemyCount++;
		
		// The floor of 1 is applied before level scaling.
		if (maxHP < 1.0f)
            maxHP = 1.0f;
		
		deathCheck = false;
		
		hpBarSprite = hpBar.GetComponent<UISprite>();
		
        // Awake runs before EnemyAI.Start, so this reads the inspector price before Start scales
        // it.
        enemyPrc = (int)(gameObject.GetComponent<EnemyAI>().EnemyPrice * GameVars.moneyKoef);
		// The coin is created now but stays hidden until death shows it at the enemy's last
		// position.
		tmpCoin = NGUITools.AddChild(Root, GameVars.CoinPrefab);
		tmpCoin.GetComponent<AddMoney>().GetParams(gameObject.transform.localPosition, gameObject.GetComponent<EnemyAI>().EnemyPrice);
		tmpCoin.SetActive(false);
		
		// Example: 100 with levelKoef 1.5 becomes 150, and curHP starts there whatever the
		// inspector held.
		maxHP = maxHP * GameVars.levelKoef;
		curHP = maxHP;
	}
	
	void Start () 
    {	
		deathAnimation = NGUITools.AddChild(Root, gameObject.GetComponent<EnemyAI>().BoomAnimation);
	
		// The death animation copies the enemy sprite's size and is drawn one depth above it.
		deathAnimation.GetComponent<UI2DSprite>().width = gameObject.GetComponent<UISprite>().width;
		deathAnimation.GetComponent<UI2DSprite>().height = gameObject.GetComponent<UISprite>().height;
		deathAnimation.GetComponent<UI2DSprite>().depth = gameObject.GetComponent<UISprite>().depth + 1;
		
        // The bar's starting x scale counts as its full width.
        maxBar = hpBar.transform.localScale.x;
        tParam = 0.0f;

        enemySoundSource = GetComponent<EnemyAI>().enemyAudioSource;
		deathSoundSource = GameObject.Find("deathSound").GetComponent<AudioSource>();
    }

    public void ChangeHP(float adjust)
    {
        // Healing past max clamps curHP at max and draws the bar full.
        if (curHP + adjust > maxHP)
        {
            curHP = maxHP;
            hpBar.transform.localScale = new Vector3(maxBar, hpBar.transform.localScale.y, hpBar.transform.localScale.z);
        }
        else
        {
            curHP += adjust;
            // Bar width is proportional to HP, e.g. 75 of 150 gives half of maxBar; curHP may fall
            // below zero, which Update treats as death.
            hpBar.transform.localScale = new Vector3(maxBar * (curHP / maxHP), hpBar.transform.localScale.y, hpBar.transform.localScale.z);
        }
    }

    public virtual void ChangeHP(float adjust, int towerType)
    {
		if (curHP + adjust > maxHP)
        {
            curHP = maxHP;
            hpBar.transform.localScale = new Vector3(maxBar, hpBar.transform.localScale.y, hpBar.transform.localScale.z);
        }
        else if (towerType == 3)
        {
            tParam += 0.5f * Time.deltaTime * Navigation.timeScaling;
            curHP = Mathf.Lerp(curHP, curHP + adjust, tParam);
            hpBar.transform.localScale = new Vector3(maxBar * (curHP / maxHP), hpBar.transform.localScale.y, hpBar.transform.localScale.z);
        }
    }
	
	private void Update()
	{

		// The colour runs from MaxDamageColor at zero HP to MinDamageColor at full HP, e.g. half
		// HP sits midway.
		hpBarSprite.color = Color.Lerp(MaxDamageColor, MinDamageColor, curHP / maxHP);
		
		// A fixed world rotation each frame keeps the bar level while EnemyAI turns the enemy.
		hpBar.transform.rotation = Quaternion.LookRotation(new Vector3(0,0,135));
		
		// deathCheck makes this block run once and also stops EnemyAI's movement and sound
		// updates.
		if (curHP <= 0 && !deathCheck)
		{
			deathCheck = true;
            // HardLevel gives no money and shows no coin.
            if (Application.loadedLevelName != "HardLevel")
                AddPrefs.AddMoney((int)enemyPrc);
            GameVars.killedEnemies += 1;
			
			GameVars.waveDelayTimer++;
			
            if (Application.loadedLevelName != "HardLevel")
            {
			    tmpCoin.transform.localPosition = gameObject.transform.localPosition;
			    tmpCoin.SetActive(true);
            }
			
			if (deathSounds.Length > 0)
			{
	            // Random.Range with ints excludes the upper bound, so any clip in the array can be
	            // picked.
	            deathSoundSource.clip = deathSounds[Random.Range(0, deathSounds.Length)];
	            deathSoundSource.Play();
			}

            GetComponent<UISpriteAnimation>().enabled = false;

            // An enemy heading down gets the front death sprite, and every other facing gets
            // spriteNameDeathLeft.
            if (GetComponent<UISpriteAnimation>().namePrefix == GetComponent<EnemyAI>().spriteName)
                GetComponent<UISprite>().spriteName = GetComponent<EnemyAI>().spriteNameDeath;
			else
                GetComponent<UISprite>().spriteName = GetComponent<EnemyAI>().spriteNameDeathLeft;

            GetComponent<UISprite>().MakePixelPerfect();

            // Fades alpha from 1 to 0 over one second, inside the 1.5 s before Destroy; the
            // running tween also blocks ChangeColorDamage flashes.
            LeanTween.value(gameObject, Alpha, 1.0f, 0.0f, 1.0f);
            GameVars.EnemyCount--;
            Destroy(gameObject, 1.5f);
		}
		
		if (GameVars.isOver || Navigation.timeScaling == 0)
            deathSoundSource.volume = SoundMusic.soundVolume;
        else if (!GameVars.isOver || Navigation.timeScaling == 1)
            deathSoundSource.volume = SoundMusic.soundVolume;
		
	}

    void Alpha(float _val)
    {
        GetComponent<UISprite>().color = new Color(1f, 1f, 1f, _val);
    }
	
	void OnDestroy()
	{
        GameVars.EnemyList.Remove(this.gameObject);
        // A coin that was never shown goes with its enemy.
        if (!deathCheck || Application.loadedLevelName == "HardLevel")
            Destroy(tmpCoin);
        if (!deathCheck)
            GameVars.EnemyCount--;
        // Releases this enemy's share of its type's looping source.
        enemySoundSource.GetComponent<EnemySound>().EnemiesCount--;

        // In HardLevel, removing the last enemy advances the wave counter.
        if (Application.loadedLevelName == "HardLevel" && GameVars.EnemyCount == 0)
            GameVars.hardLevelWavesCount++;
	}


    public void ChangeColorDamage()
    {
        // The flash runs only when no tween is active: green and blue drop to 0.5 in 0.1 s, then
        // rise back after a 0.2 s delay.
        if (!LeanTween.isTweening(gameObject))
        {
            LeanTween.value(gameObject, ChangeColor, 1.0f, 0.5f, 0.1f);
            LeanTween.value(gameObject, ChangeColor, 0.5f, 1.0f, 0.1f).setDelay(0.2f);
        }
    }

    void ChangeColor(float _val)
    {
        GetComponent<UISprite>().color = new Color(1.0f, _val, _val, 1f);
    }
	
}
