using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Particle Manager that spawns and updates effects that attach to other sprites.
/// </summary>
public class GBParticleManager
{
	// Particle Pool Size
	public const int maxFireballTrailParticles = 5;
	public const int maxSlideParticles = 4;
	public const int maxPuffParticles = 2;
	public const int maxBallBounceParticles = 2;
	public const int maxExplosionParticles = 1;
	private const int maxParticles = 14;

	// Particle Defaults
	public const float	defaultFadeInTime			= 0.3f;			// seconds
	public const float	defaultFadeOutTime			= 0.3f;			// seconds

	// Fireball Trail
	public const float	maxDelayFireballTrail		= 0.08f;		// seconds
	public const float	fireballTrailLifeSpan		= 0.8f;			// seconds
	public const float	fireballTrailStartScale		= 1.0f;
	public const float	fireballTrailEndScale		= 0.2f;
	public const float	fireballTrailFadeInTime		= 0.2f;			// seconds
	public const float	fireballTrailFadeOutTime	= 0.3f;			// seconds

	// Puff (when ball gets low)
	public const float	puffLifeSpan				= 0.8f;			// seconds
	public const float	puffStartScale				= 1.0f;
	public const float	puffEndScale				= 1.3f;
	public const float	puffFadeInTime				= 0.1f;			// seconds
	public const float	puffFadeOutTime				= 0.1f;			// seconds

	// Explosion (when ball explodes)
	public const float	explosionLifeSpan			= 1.4f;			// seconds
	public const float	explosionStartScale			= 1.3f;
	public const float	explosionEndScale			= 1.5f;
	public const float	explosionFadeInTime			= 0.1f;			// seconds
	public const float	explosionFadeOutTime		= 0.6f;			// seconds
	public const float	explosionAddSortZ			= 50.0f;

	// Ball Bounce (on target removal)	
	public const float	ballBounceLifeSpan			= 0.5f;			// seconds
	public const float	ballBounceStartScale		= 0.77f;		// copied from ball 77%
	public const float	ballBounceEndScale			= 0.77f;
	public const float	ballBounceFadeInTime		= 0.1f;			// seconds
	public const float	ballBounceFadeOutTime		= 0.1f;			// seconds

	public const float	ballBounceLifeSpan2			= 0.6f;			// seconds
	public const float	ballBounceStartScale2		= 0.77f;		// copied from ball 77%
	public const float	ballBounceEndScale2			= 0.77f;
	public const float	ballBounceFadeInTime2		= 0.1f;			// seconds
	public const float	ballBounceFadeOutTime2		= 0.1f;			// seconds

	public enum particleTypes
	{
		invalid = -1,
		fireballTrail,
		slide,
		puff,
		ball_bounce,
		star,
		explosion,

		maxTypes
	}

	// Constants for this Particle Manager Instance
	public GBAnimaManager				animaManager;
	public int							resourceType			= 1;
	public GBSprite.GBSpriteProperties	fireballProperties;
	public GBSprite.GBSpriteProperties	slideProperties;
	public GBSprite.GBSpriteProperties	puffProperties;
	public GBSprite.GBSpriteProperties	ballBounceProperties;
	public GBSprite.GBSpriteProperties	starProperties;
	public GBSprite.GBSpriteProperties	explosionProperties;

	// Particles pool
	private ArrayList					pool			= new ArrayList(maxParticles);
	private int[]						firstIndex		= new int[(int)particleTypes.maxTypes];
	private int[]						lastIndex		= new int[(int)particleTypes.maxTypes];
	private int[]						activeCount		= new int[(int)particleTypes.maxTypes];

	public class GBParticle
	{
		public particleTypes				type;
		public GBSprite						sprite;

		public bool							isActive;
		public float			 			lifeSpan;					// in seconds, from this.spawnTimeStart
		public float						lifeSpanMax;				// in seconds, from this.spawnTimeStart
		public float						lifeSpanDelay;				// in seconds, from this.spawnTimeStart

		public float						startScale;					// scale at event start
		public float						endScale;					// scale at event end

		public float						fadeInTime;					// seconds
		public float						fadeOutTime;				// seconds

		public float						spawnTimeStart;				// start time for current life
		
		public GBSprite						attachToSprite;				// optional: particle will attach to & follow this sprite
		public Vector2						attachOffset;				// amount to offset from sprite this is attached to
		public GBSprite.states				attachState;				// state of attached sprite that allows this attachemnt to occur
		public bool							attachRemainAlive;			// if true, lifespan stops counting down once fadeOutTime is reached while attached
		public bool							attachUpdateFrame;			// if true, angle and frame follow the attached sprite's direction
		
		public float						startHeight;				// height at spawn
		public float						addSortZ;					// amount to add to each particle sortZ at draw time
		public float						shadowAlphaScale;			// shadow alpha scale (shadow colour will be copied from particle sprite)

		public GBParticle()
		{
			Init();
		}

		private void Init()
		{
			type				= particleTypes.invalid;
			sprite				= null;

			isActive			= false;
			lifeSpan			= 0.0f;
			lifeSpanMax			= 0.0f;
			lifeSpanDelay		= 0.0f;
			
			startScale			= 1.0f;
			endScale			= 1.0f;

			fadeInTime			= defaultFadeInTime;
			fadeOutTime			= defaultFadeOutTime;

			spawnTimeStart		= 0.0f;
			
			attachToSprite		= null;
			attachOffset		= Vector2.zero;
			attachState			= GBSprite.states.invalid;
			attachRemainAlive	= false;
			attachUpdateFrame	= false;
			
			startHeight			= 0.0f;
			addSortZ			= 0.0f;
			shadowAlphaScale	= 1.0f;	// default is same as object
		}

		public void CleanUp()
		{
			if(this.sprite != null)
			{
				this.sprite.CleanUp();
				this.sprite = null;
			}

			Init();
		}
	}

	// Frame sprites
	public GBSprite			fireball;
	public float			delayFireballTrail;
	
	// Game References
	private MainGame		mainGame;

	// Macro vars
	private int				activeParticlesCount;

	/// <summary>
	/// Initializes a new instance of the <see cref="GBParticleManager"/> class. Loads textures and sprites necessary to initialize the particle pool
	/// </summary>
	/// <param name="mainGame">
	/// A <see cref="MainGame"/>
	/// </param>
	public GBParticleManager(MainGame mainGame)
	{
		Init();

		this.mainGame		= mainGame;

		for(int i=0; i<firstIndex.Length; i++)
		{
			this.firstIndex[i]	= -1;
			this.lastIndex[i]	= -1;
			this.activeCount[i]	= 0;
		}
		
		// resourceType is clamped to the range the game supports before it builds the two-digit
		// resource suffix.
		if(this.resourceType < MainGame.minParticlesResourceTypes)
		{
			this.resourceType = MainGame.minParticlesResourceTypes;
		}
		else if(this.resourceType > MainGame.maxParticlesResourceTypes)
		{
			this.resourceType = MainGame.maxParticlesResourceTypes;
		}
		
		string resourceTypeString = string.Format("{0:00}", resourceType);	// turns int into 2 char string  (ie. 1 becomes 01)

		animaManager = new GBAnimaManager("common/particles/particles_anima" + resourceTypeString
										, mainGame.ResourcePath + "particles/particles" + resourceTypeString
										, mainGame.ResourcePath + "particles/particles" + resourceTypeString);

		if(this.animaManager != null)
		{

			this.fireballProperties = new GBSprite.GBSpriteProperties();
			
			if(this.fireballProperties != null)
			{
				// Each properties object loads the common file first and then the game-specific
				// one, which is applied on top.
				this.fireballProperties.Load(string.Empty, "common/particles/fireball_properties01", mainGame.CameraDrawScale);
				this.fireballProperties.Load(string.Empty, mainGame.ResourcePath + "particles/fireball_properties01", mainGame.CameraDrawScale);
				this.fireballProperties.SetTexture(this.animaManager.GetTexture());
			}

			this.slideProperties = new GBSprite.GBSpriteProperties();
			
			if(this.slideProperties != null)
			{
				this.slideProperties.Load(string.Empty, "common/particles/slide_properties01", mainGame.CameraDrawScale);
				this.slideProperties.Load(string.Empty, mainGame.ResourcePath + "particles/slide_properties01", mainGame.CameraDrawScale);
				this.slideProperties.SetTexture(this.animaManager.GetTexture());
			}

			this.puffProperties = new GBSprite.GBSpriteProperties();
			
			if(this.puffProperties != null)
			{
				this.puffProperties.Load(string.Empty, "common/particles/puff_properties01", mainGame.CameraDrawScale);
				this.puffProperties.Load(string.Empty, mainGame.ResourcePath + "particles/puff_properties01", mainGame.CameraDrawScale);
				this.puffProperties.SetTexture(this.animaManager.GetTexture());
			}

			this.ballBounceProperties = new GBSprite.GBSpriteProperties();
			
			if(this.ballBounceProperties != null)
			{
				this.ballBounceProperties.Load(string.Empty, "common/particles/ball_bounce_properties01", mainGame.CameraDrawScale);
				this.ballBounceProperties.Load(string.Empty, mainGame.ResourcePath + "particles/ball_bounce_properties01", mainGame.CameraDrawScale);
				this.ballBounceProperties.SetTexture(this.animaManager.GetTexture());
			}

			this.starProperties = new GBSprite.GBSpriteProperties();
			
			if(this.starProperties != null)
			{
				this.starProperties.Load(string.Empty, "common/particles/star_properties01", mainGame.CameraDrawScale);
				this.starProperties.Load(string.Empty, mainGame.ResourcePath + "particles/star_properties01", mainGame.CameraDrawScale);
				this.starProperties.SetTexture(this.animaManager.GetTexture());
			}

			this.explosionProperties = new GBSprite.GBSpriteProperties();
			
			if(this.explosionProperties != null)
			{
				this.explosionProperties.Load(string.Empty, "common/particles/explosion_properties01", mainGame.CameraDrawScale);
				this.explosionProperties.Load(string.Empty, mainGame.ResourcePath + "particles/explosion_properties01", mainGame.CameraDrawScale);
				this.explosionProperties.SetTexture(this.animaManager.GetTexture());
			}
		}
	}
	
	public ArrayList Pool
	{
		get
		{
			return this.pool;
		}
	}
	
	public int ActiveParticlesCount
	{
		get
		{
			return this.activeParticlesCount;
		}
	}

	private void Init()
	{
		mainGame					= null;
		this.animaManager			= null;
		
		this.fireballProperties		= null;
		this.slideProperties		= null;
		this.puffProperties			= null;
		this.ballBounceProperties	= null;
		this.starProperties			= null;
		this.explosionProperties	= null;
		
		this.fireball				= null;
		this.delayFireballTrail		= 0.0f;
	}

	/// <summary>
	/// Cleans up game objects and vertex memory for the manager's existence
	/// </summary>
	public void CleanUp()
	{
		if(fireball != null)
		{
			fireball.CleanUp();
			fireball = null;
		}
		
		if(this.pool != null)
		{
			foreach(GBParticleManager.GBParticle particle in this.pool)
			{
				if(particle != null)
				{
					particle.CleanUp();
				}
			}
	
			this.pool.Clear();
			this.pool = null;
		}

		if(this.animaManager != null)
		{
			this.animaManager.CleanUp();
			this.animaManager = null;
		}
		
		if(this.fireballProperties != null)
		{
			this.fireballProperties.CleanUp();
			this.fireballProperties = null;
		}

		if(this.slideProperties != null)
		{
			this.slideProperties.CleanUp();
			this.slideProperties = null;
		}

		if(this.puffProperties != null)
		{
			this.puffProperties.CleanUp();
			this.puffProperties = null;
		}

		if(this.ballBounceProperties != null)
		{
			this.ballBounceProperties.CleanUp();
			this.ballBounceProperties = null;
		}

		if(this.starProperties != null)
		{
			this.starProperties.CleanUp();
			this.starProperties = null;
		}

		if(this.explosionProperties != null)
		{
			this.explosionProperties.CleanUp();
			this.explosionProperties = null;
		}

		// The index arrays are nulled, so this instance cannot be reused after CleanUp.
		this.firstIndex				= null;
		this.lastIndex				= null;
		this.activeCount			= null;
		
		Init();
	}
	
	public void AddParticleToPool(particleTypes particleType, GBSprite particleSprite, float addSortZ)
	{
		int index = (int)particleType;
		
		// Once maxParticles are added, further calls are silently ignored.
		if(this.pool			== null
		|| pool.Count >= maxParticles
		|| index	 < 0
		|| index	 >= (int)particleTypes.maxTypes)
		{
			return;
		}

		GBParticle particle = new GBParticle();

		if(particle != null)
		{
			// The first particle added for a type fixes its range start, and each later one
			// extends lastIndex. Types never added keep firstIndex -1, and SpawnParticle refuses
			// them.
			if(firstIndex[index] < 0)
			{
				firstIndex[index] = pool.Count;
			}
			lastIndex[index] = pool.Count;

			particle.sprite			= particleSprite;
			particle.type			= particleType;
			particle.addSortZ		= addSortZ;

			if(particleType == particleTypes.fireballTrail)
			{
				// Fireball trail shadows are drawn at half the particle's alpha.
				particle.shadowAlphaScale = 0.5f;
			}

			if(particleSprite != null)
				particleSprite.UpdateGameObject(mainGame.CameraDrawScale);

			pool.Add(particle);
		}
	}

	/// <summary>
	/// Spawn a new particle
	/// </summary>
	/// <param name="particleType">
	/// An index of the values from "particleTypes" enum
	/// </param>
	/// <param name="replaceOldest">
	/// Allow new particle to replace oldest one when all instances of its type are in use
	/// </param>
	/// <param name="position">
	/// Screen coordinates or world coordinate conversion by caller
	/// </param>
	/// <param name="height">
	/// World height conversion by caller
	/// </param>
	/// <param name="angle">
	/// In degrees
	/// </param>
	/// <param name="lifeSpan">
	/// In seconds, lifespan will never be less than 0.00001f
	/// </param>
	/// <param name="startScale">
	/// Scale at beginning of lifespan
	/// </param>
	/// <param name="endScale">
	/// Scale at end of lifespan
	/// </param>
	/// <param name="frame">
	/// Negative to ignore, 0 or higher to force frame number via animaManager.SetFrame(frame)
	/// </param>
	/// <param name="attachToSprite">
	/// Optional: Sprite used to give position synced with the particle
	/// </param>
	/// <param name="attachState">
	/// Optional, use GBSprite.states.invalid to ignore: State of attachToSprite that remains synced with the particle
	/// </param>
	/// <param name="attachRemainAlive">
	/// Used if "attachState" is not invalid: true means particle lives until transitions to a state other than "attachState"
	/// </param>
	/// <param name="attachUpdateFrame">
	/// Used if attachToSprite is synced with particle: true means attachToSprite(move angle only, not velocity) sets particle properly
	/// </param>
	/// <param name="fadeInTime">
	/// In seconds
	/// </param>
	/// <param name="fadeOutTime">
	/// In seconds
	/// </param>
	/// <param name="colour">
	/// A <see cref="Color"/>
	/// </param>
	/// <returns>
	/// A <see cref="GBParticle"/>
	/// </returns>
	public GBParticle SpawnParticle(particleTypes particleType, bool replaceOldest, Vector2 position, float height, float angle, float lifeSpan, float startScale, float endScale)
	{
		return SpawnParticle(particleType, replaceOldest, position, height, angle, lifeSpan, startScale, endScale, 0, null, GBSprite.states.invalid, false, false, defaultFadeInTime, defaultFadeOutTime, Color.white, 0.0f);
	}

	public GBParticle SpawnParticle(particleTypes particleType, bool replaceOldest, Vector2 position, float height, float angle, float lifeSpan, float startScale, float endScale, float fadeInTime, float fadeOutTime)
	{
		return SpawnParticle(particleType, replaceOldest, position, height, angle, lifeSpan, startScale, endScale, 0, null, GBSprite.states.invalid, false, false, fadeInTime, fadeOutTime, Color.white, 0.0f);
	}

	public GBParticle SpawnParticle(particleTypes particleType, bool replaceOldest, Vector2 position, float height, float angle, float lifeSpan, float startScale, float endScale, float fadeInTime, float fadeOutTime, Color colour)
	{
		return SpawnParticle(particleType, replaceOldest, position, height, angle, lifeSpan, startScale, endScale, 0, null, GBSprite.states.invalid, false, false, fadeInTime, fadeOutTime, colour, 0.0f);
	}

	public GBParticle SpawnParticle(particleTypes particleType, bool replaceOldest, Vector2 position, float height, float angle, float lifeSpan, float startScale, float endScale, float fadeInTime, float fadeOutTime, Color colour, float lifeSpanDelay)
	{
		return SpawnParticle(particleType, replaceOldest, position, height, angle, lifeSpan, startScale, endScale, 0, null, GBSprite.states.invalid, false, false, fadeInTime, fadeOutTime, colour, lifeSpanDelay);
	}

	public GBParticle SpawnParticle(particleTypes particleType, bool replaceOldest, Vector2 position, float height, float angle, float lifeSpan, float startScale, float endScale, int frame, GBSprite attachToSprite, GBSprite.states attachState, bool attachRemainAlive, bool attachUpdateFrame, float fadeInTime, float fadeOutTime, Color colour)
	{
		return SpawnParticle(particleType, replaceOldest, position, height, angle, lifeSpan, startScale, endScale, frame, attachToSprite, attachState, attachRemainAlive, attachUpdateFrame, fadeInTime, fadeOutTime, colour, 0.0f);
	}

	// main spawn
	public GBParticle SpawnParticle(particleTypes particleType, bool replaceOldest, Vector2 position, float height, float angle, float lifeSpan, float startScale, float endScale, int frame, GBSprite attachToSprite, GBSprite.states attachState, bool attachRemainAlive, bool attachUpdateFrame, float fadeInTime, float fadeOutTime, Color colour, float lifeSpanDelay)
	{
		// fill out local constants
		int index					= (int)particleType;

		// Without replaceOldest, spawning fails once the total active count reaches maxParticles.
		// A type whose own range is full still returns null through the search below rather than
		// here.
		if(this.pool			== null
		|| (!replaceOldest && this.activeParticlesCount	>= maxParticles)
		|| index				<  0
		|| index				>= (int)particleTypes.maxTypes
		|| firstIndex[index]	<  0)
		{
			return null;
		}
		
		// find an inactive particle in the pool
		GBParticle particle		= null;
		GBParticle oldestParticle = null;
		GBParticle curParticle;
		bool							isOldestParticle = false;

		// Each type occupies a contiguous range [firstIndex, lastIndex] in the pool. This holds
		// only if AddParticleToPool is called with all particles of one type consecutively,
		// otherwise other types inside the range would be searched and reused.
		for(int i=firstIndex[index]; i<=lastIndex[index]; i++)	// only search in particle type range for speed improvement
		{
			curParticle		= (GBParticle)pool[i];
			
			if(curParticle != null
			&& curParticle.sprite != null)
			{
				// The oldest particle is tracked among all particles scanned before the break, so
				// when an inactive one is found early the oldest candidate is only partial; it is
				// only used when no inactive particle exists.
				if(oldestParticle == null
				|| oldestParticle.spawnTimeStart > curParticle.spawnTimeStart)
				{
					oldestParticle = curParticle;
				}

				if(curParticle.isActive == false)
				{
					particle = curParticle;
					
					break;
				}
			}
		}
		
		// no particles available to re-use? get oldest instance
		if(particle == null
		&& replaceOldest == true
		&& oldestParticle != null)
		{
			particle			= oldestParticle;
			isOldestParticle	= true;
		}
		
		// populate particle
		if(particle != null)
		{
			if(particle.sprite == null)
			{
				return null;	// Particle sprite could not be found from animaManager
			}
			
			// A zero or negative lifespan is raised to a tiny positive value so the
			// percentComplete division in Update never divides by zero.
			if(lifeSpan <= 0.0f)
			{
				lifeSpan = 0.00001f;
			}
			
			if(frame >= 0
			&& particle.sprite.animaManager != null)
			{
				particle.sprite.animaManager.SetFrame(frame);
			}

			// Real time since startup is used, so age ordering for replaceOldest ignores time
			// scaling.
			particle.spawnTimeStart			= UnityEngine.Time.realtimeSinceStartup;
			
			particle.isActive				= true;
			
			particle.lifeSpan				= lifeSpan;
			particle.lifeSpanMax			= lifeSpan;
			particle.lifeSpanDelay			= lifeSpanDelay;
			
			particle.startScale				= startScale;
			particle.endScale				= endScale;
			
			particle.fadeInTime				= fadeInTime;
			particle.fadeOutTime			= fadeOutTime;

			particle.attachToSprite			= attachToSprite;
			particle.attachRemainAlive		= attachRemainAlive;
			particle.attachState			= attachState;
			// The position is stored as the offset as well, so an attached particle is placed at
			// attachToSprite.pos + position, and an unattached one uses position directly.
			particle.attachOffset			= position;
			particle.attachUpdateFrame		= attachUpdateFrame;

			if(particle.attachToSprite != null)
			{
				particle.sprite.pos			= particle.attachToSprite.pos + particle.attachOffset;
			}
			else
			{
				particle.sprite.pos			= position;
			}
			particle.sprite.height			= height;
			particle.startHeight			= height;
			particle.sprite.angle			= angle;
			
			particle.sprite.colour			= colour;
			// The particle starts fully transparent so it does not flash at full alpha before the
			// first Update applies the fade-in.
			particle.sprite.colour.a		= 0f;

			if(particle.sprite != null && particle.sprite.hasShadow)
			{
				particle.sprite.shadowColour.a	= 0f;
				particle.sprite.shadowScale		= particle.sprite.Properties.shadowScale;
			}

			particle.sprite.scale			= startScale;
			
			particle.sprite.renderMe		= true;

			// Reusing the oldest particle takes over one that is already counted as active, so the
			// counters only grow when an inactive slot was taken.
			if(isOldestParticle == false
			|| oldestParticle == null)		// failsafe
			{
				activeCount[index]++;
				activeParticlesCount++;
			}
		}
		
		return particle;
	}

	/// <summary>
	/// Spawns a "puff" on "fireball"
	/// </summary>
	/// <param name="puffScale"></param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool SpawnPuff(float puffScale)
	{
		if(fireball == null)
		{
			return false;
		}

		// The offset is relative to the fireball's position at spawn; the puff is not attached and
		// does not follow it.
		GBParticle particle = SpawnParticle(particleTypes.puff, true																	// force it to replace oldest
											, new Vector2(fireball.pos.x, fireball.pos.y + 2.0f)
											, fireball.height
											, 0.0f																						// angle
											, puffLifeSpan																				// lifespan
											, puffStartScale * puffScale
											, puffEndScale * puffScale
											, puffFadeInTime
											, puffFadeOutTime
											, Color.white);

		if(particle != null
		&& particle.sprite != null
		&& particle.sprite.animaManager != null
		&& particle.sprite.animaManager.CurAnima != null
		&& particle.sprite.animaManager.CurAnima.frames != null)
		{
			// The frame time is the lifespan split across the frames, so the animation ends in
			// step with the particle. Example: 0.8 s over 8 frames gives 0.1 s per frame.
			particle.sprite.animaManager.Play(puffLifeSpan / particle.sprite.animaManager.CurAnima.frames.Count, -1);	// play at same speed
			return true;
		}

		return false;
	}

	/// <summary>
	/// Remove a single particle, equal to marking it as not active. (It will be available for re-use), does not remove from memory.
	/// </summary>
	/// <param name="particle">
	/// A <see cref="GBParticle"/>
	/// </param>
	public void RemoveParticle(GBParticle particle)
	{
		if(particle == null
		|| particle.sprite == null
		|| particle.isActive == false)
		{
			return;
		}

		int index			= (int)particle.type;
					
		if(index < 0
		|| index >= (int)particleTypes.maxTypes)
		{
			return;
		}

		particle.isActive			= false;
		particle.sprite.renderMe	= false;
		particle.sprite.UpdateGameObject(mainGame.CameraDrawScale);

		// The counters are only decremented for particles that were active, which the guard above
		// ensures, so they never go below the number actually active.
		this.activeCount[index]--;
		this.activeParticlesCount--;
	}

	/// <summary>
	/// Remove all particles from the pool, allowing for re-use on spawn. (Used at game lose/win event
	/// </summary>
	public void RemoveAllParticles()
	{
		if(fireball != null)
		{
			fireball.renderMe = false;
		}

		foreach(GBParticle particle in this.pool)
		{
			if(particle != null
			&& particle.sprite != null
			&& particle.isActive == true)
			{
				RemoveParticle(particle);
			}
		}
	}

	/// <summary>
	/// Update sprites by unscaled time and update anima manager
	/// </summary>
	/// <param name="dtU">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="dt">
	/// A <see cref="System.Single"/>
	/// </param>
	public void Update(float dtU, float dt)
	{
		// update my frame delay
		if(delayFireballTrail > 0.0f)
		{
			// The trail delay counts down with dt rather than dtU, so it follows scaled game time.
			delayFireballTrail -= dt;
			if(delayFireballTrail < 0.0f)
			{
				delayFireballTrail = 0.0f;
			}
		}

		// Nothing below runs with no active particles, which also keeps the per-type loops from
		// touching firstIndex -1.
		if(this.activeParticlesCount <= 0)
		{
			return;		// no particles active
		}
		
		GBParticle particle;
		bool animRemainAlive;

		for(int i=0; i<(int)particleTypes.maxTypes; i++)
		{
			if(activeCount[i] > 0)
			{
				for(int j=firstIndex[i]; j<=lastIndex[i]; j++)
				{
					particle = (GBParticle)pool[j];
		
					if(particle != null
					&& particle.isActive == true
					&& particle.sprite != null)
					{
						animRemainAlive	= true;		// default

						// Position, angle and frame follow the attached sprite only while it is in
						// attachState; in any other state the particle stays where it was last
						// placed and its lifespan counts down normally.
						if(particle.attachToSprite != null
						&& particle.attachToSprite.state == particle.attachState)
						{
							particle.sprite.pos = particle.attachToSprite.pos + particle.attachOffset;
	
							// A tiny vertical nudge sets draw order against the attached sprite:
							// behind it when moving up or for slides, in front of it when moving
							// down.
							if(particle.attachToSprite.moveVector.y >= 0.0f						// ball attachment
							|| particle.type == particleTypes.slide)							// slide attachment
							{
								particle.sprite.pos.y -= 1;		// make sure in drawn behind ball sprite
							}
							else
							{
								particle.sprite.pos.y += 1;		// make sure in drawn above ball sprite
							}
	
							if(particle.attachUpdateFrame == true
							&& particle.attachToSprite.moveVector != Vector2.zero			// need velocity for angle
							&& particle.sprite.animaManager != null)
							{
								if(particle.attachToSprite.isSpinning == true)
								{
									particle.sprite.angle			= MainGame.GetSlideParticleAngle(MainGame.GetVectorFromDirection(particle.attachToSprite.Direction));
									particle.sprite.animaManager.SetFrame(particle.attachToSprite.Direction);
								}
								else
								{
									if(particle.type == particleTypes.slide)
									{
										particle.sprite.angle			= MainGame.GetSlideParticleAngle(particle.attachToSprite.moveVector);
									}
									else
									{
										particle.sprite.angle			= GBUtils.GetAngleFromVector(particle.attachToSprite.moveVector);
									}
									particle.sprite.animaManager.SetFrame(MainGame.GetDirectionFromVector(particle.attachToSprite.moveVector));
								}
							}
	
							// With attachRemainAlive the countdown freezes once lifeSpan reaches
							// fadeOutTime, so the particle stays opaque for as long as the
							// attached sprite holds attachState; when the state changes, the
							// remaining fade-out plays normally.
							if(particle.attachRemainAlive
							&& particle.lifeSpan <= particle.fadeOutTime)
							{
								animRemainAlive =false;
							}
						}
			
						// While lifeSpanDelay is positive the lifespan does not count down, so the
						// particle stays at its starting alpha and scale state until the delay
						// ends.
						if(particle.lifeSpanDelay > 0.0f)
						{
							particle.lifeSpanDelay -= dtU;
							if(particle.lifeSpanDelay < 0.0f)
							{
								particle.lifeSpanDelay = 0.0f;
							}
						}
						else if(animRemainAlive == true)
						{
							particle.lifeSpan -= dtU;
						}

						if(particle.lifeSpan < 0.0f)
						{
							particle.lifeSpan = 0.0f;
						}

						// fade-in & fade-out
						if(particle.lifeSpan < particle.fadeOutTime)
						{
							// When the countdown is frozen by attachRemainAlive, alpha is held at
							// 1 instead of following the fade curve.
							if(animRemainAlive == true
							&& particle.fadeOutTime > 0.0f)
							{
								particle.sprite.colour.a = Mathf.Clamp(particle.lifeSpan / particle.fadeOutTime, 0.0f, 1.0f);
							}
							else
							{
								particle.sprite.colour.a = 1.0f;	// when fading out but remaining alive, stay at opaque full alpha
							}
						}
						else if(particle.fadeInTime > 0.0f)
						{
							// Fade-in runs from full lifespan down to lifeSpanMax - fadeInTime.
							// Example with lifeSpanMax 0.8 and fadeInTime 0.2: at lifeSpan 0.7
							// alpha is 1 - (0.7 - 0.6) / 0.2 = 0.5, and at 0.6 or below it clamps
							// to 1.
							particle.sprite.colour.a = Mathf.Clamp(1.0f - ((particle.lifeSpan - (particle.lifeSpanMax - particle.fadeInTime)) / particle.fadeInTime), 0.0f, 1.0f);
						}
						
						// set shadow alpha scale
						if(particle.sprite.hasShadow == true)
						{
							particle.sprite.shadowColour.a = particle.sprite.colour.a * particle.shadowAlphaScale;
						}

						// update star
						if(particle.type == particleTypes.star)
						{
							// Stars rise from startHeight toward 100 with an exponential ease-out
							// over their whole lifespan.
							particle.sprite.height = GBTween.ExpoEaseOut(particle.lifeSpanMax - particle.lifeSpan
																		, particle.startHeight
																		, 100.0f						// finalHeight
																		, particle.lifeSpanMax			// total time
																		);

							// Star shadow scale maps height 0 to explosionEndScale (1.5) and
							// height 150 to 0.9, times the sprite's base shadow scale.
							particle.sprite.shadowScale = GBUtils.Lerp(particle.sprite.height
																		, 0.0f, 150.0f
																		, explosionEndScale, 0.9f
																		) * particle.sprite.Properties.shadowScale;
						}
						else if(particle.type == particleTypes.explosion)
						{
							// With explosionEndScale 1.5 and lifeSpanMax 1.4, the shadow stays at
							// full scale until lifeSpan drops to about 0.93, then shrinks linearly
							// to 0 at the end.
							if(particle.lifeSpan > particle.lifeSpanMax / explosionEndScale)
							{
								particle.sprite.shadowScale = particle.sprite.Properties.shadowScale;
							}
							else
							{
								particle.sprite.shadowScale = GBUtils.Lerp(particle.lifeSpan
																			, 0.0f, particle.lifeSpanMax / explosionEndScale
																			, 0.0f, 1.0f
																			) * particle.sprite.Properties.shadowScale;
							}
						}
			
						// check to see if particle is done with its life
						if(particle.lifeSpan <= 0.0f)
						{
							RemoveParticle(particle);
						}
						else if(particle.sprite.animaManager != null)
						{
							// The scale is only updated when an animaManager exists; otherwise the
							// sprite keeps the scale set at spawn.
							particle.sprite.animaManager.Update(dtU);
							
							// how much time has gone by in percentage?
							float percentComplete		= 1.0f - (particle.lifeSpan / particle.lifeSpanMax);
							
							// linear interpolate between start & destination values
							particle.sprite.scale		= (particle.startScale + (particle.endScale - particle.startScale) * percentComplete)
														* particle.sprite.animaManager.CurFrameScale;
						}
					}
				}
			}
		}
	}
}
