using UnityEngine;

[System.Serializable]
public class SpawnDeathScene : MonoBehaviour
{	
	//True when spawn is occurring or end
	protected float startTime=0;		//start spawn or death생성되고 몇초 후에 사라지는지 세기 시작

	public float spawnTime;		
	protected bool isSpawnState = false;
	
	public float deathTime;
	protected bool isDeathState = false;
	
	//Sound	
	public AudioClip spawnSound;
	public AudioClip deathSound;
	public AudioSource audioObj;
	
	protected EnemyChar enemyCharToSpawn = null;	//Spawn할 EnemyChar
	
	protected EnemyChar enemyCharToRemove = null;	//오브젝트를 없앨 적

	protected GameObject gameObj;
	protected Transform tm;
	
	
	public virtual void StartSpawn(EnemyChar enemyChar)
	{
		// startTime is shared with StartDeath, so a later call restarts the timer for both states.
		startTime = Time.time;
		isSpawnState = true;
		
		enemyCharToSpawn = enemyChar;	//Spawn할 Enemy 저장
		
		//Ani
		animation.CrossFade("Spawn", 0.01f);

		//Sound
		if(spawnSound)
		{
			// audioObj must be assigned whenever spawnSound or deathSound is set.
			audioObj.clip = spawnSound;
			audioObj.Play();
		}
		
	}
	
	public virtual void StartDeath(EnemyChar enemyChar)
	{
		startTime = Time.time;
		isDeathState = true;		
		
		enemyCharToRemove = enemyChar;	
		
		//Ani
		animation.CrossFade("Death", 0.01f);

		//Sound
		if(deathSound)
		{
			audioObj.clip = deathSound;
			audioObj.Play();
		}
	}	
	
	
	public virtual void Awake()
	{
		//This object's info
		gameObj = this.gameObject;
		tm = this.transform;
	}
	
	public virtual void Update()
	{
		//Spawn EnemyChar
		if(isSpawnState)
		{
			// Counts from StartSpawn. Spawn needs enemyCharToSpawn set, so StartSpawn must come
			// first.
			if(spawnTime <= Time.time - startTime)
			{
				Spawn();
				Destroy(gameObj);
			}
		}
		
		//Remove EnemyChar.
		if(isDeathState)
		{
			// Cleared after one call so the enemy's OnDestroy runs only once, on the first frame
			// after StartDeath, while this object lingers for deathTime.
			if(enemyCharToRemove!=null)
			{
				enemyCharToRemove.OnDestroy();
				enemyCharToRemove = null;
			}
			
			if(deathTime <= Time.time - startTime)
			{
				Destroy(gameObj);
			}
		}
	}
	
	public virtual void Spawn()
	{
		//Instantiate enemy
		GameObject enemyObj = (GameObject) Instantiate(enemyCharToSpawn.GetGameObj(), tm.position, tm.rotation);

		//Get it's script
		EnemyChar enemyChar = (EnemyChar)enemyObj.GetComponent(typeof(EnemyChar));

		//Add to EnemyManager's List
		EnemyManager.instance.AddEnemy(enemyChar);	
		
		
		//Remove spawn scene from EnemyManager's List
		EnemyManager.instance.RemoveSpawnScene(gameObj);
	}
}
