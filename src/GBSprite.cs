using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

/// <summary>
/// This class continues the stuff in MainGame
/// </summary>
public class GBSprite
{
	// Class Variables
	
	/// <summary>
	/// variable to check if we can change the sprite state
	/// </summary>
	private static bool[,] changeState = new bool[,] {	{false, true,  true,  true,  true,  true,  true,  true,  true,  true,  false},
														{true,  false, true,  true,  true,  true,  true,  true,  true,  true,  false},
														{false, false, false, true,  false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false},
														{false, false, false, false, false, false, false, false, false, false, false}};
	/// <summary>
	/// Row count bounds the current state and column count bounds the target state; CanChangeState
	/// and CanHumanMove check against these before indexing the tables.
	/// </summary>
	private static int[] changeStateLength = new int[] { changeState.GetLength(0), changeState.GetLength(1) };
	/// <summary>
	/// Indexed by (int)state, so it must hold exactly states.maxStates entries in enum order; only
	/// idle, run, throw_in and header let a human steer.
	/// </summary>
	public static bool[] canHumanMove = new bool[] {true, true, false, false, false, false, false, true, true, false, false};	// equal to (int)states.maxStates

	
	// Class declarations
	
	public enum types
	{
		invalid = -1,
		forward,
		defence,
		goalkeeper,
		ball,
		post_front,
		post_mid,
		post_back,
		marker,
		particle
	};
	public enum ballForces
	{
		invalid = -1,
		kick_pass,
		kick_pass_no_one,
		header_pass,
		kick_shoot,
		bicycle_kick_shoot,
		header_shoot,
		punch
	};
	public enum states
	{
		invalid = -1,
		idle,					// 0
		run,					// 1
		kick,					// 2
		slide,					// 3
		fall,					// 4
		dive,					// 5
		hold,					// 6
		throw_in,				// 7
		header,					// 8
		bicycle,				// 9
		throw_ball,				// 10
		
		maxStates				// 11
	};
	
	public class GBSpriteProperties
	{
		// this is for when we use multiple transparent texture atlases and we want to slightly adjust the pivot
		public const int maxPivots = 6;
		
		// Variables
		
		/// <summary>
		/// draw scale to match screen resolution
		/// </summary>
		public float drawScale;
		
		public float extraScale;

		/// <summary>
		/// Texture we use when drawing this class
		/// </summary>
		private Texture texture;

		/// <summary>
		/// this is the maximum height of this class when the camera draw scale is 1.0 (original/non-hd/medium resolution)
		/// </summary>
		private float baseWorldHeight;

		/// <summary>
		/// this is the maximum height of this class
		/// </summary>
		private float worldHeight;
		
		/// <summary>
		/// this is what the source is from the texture
		/// NOTE: This is not used by all other gameObjects and only used to compare dimension sizes
		/// </summary>
		private Vector2 size;

		/// <summary>
		/// this is the position on the texture of where the pivot is (x, y)
		/// works backwards, so left is width, up is height
		/// </summary>
		private Vector2[] pivot;
		
		/// <summary>
		/// Shadow pivot.
		/// </summary>
		private Vector2 shadowPivot;

		/// <summary>
		/// this is the rect of visible pixels
		/// </summary>
		private Rect visibleRect;
		
		/// <summary>
		/// Bounds pp human, ai and bounds bp human, ai
		/// </summary>
		private Bounds[] bounds;
		
		/// <summary>
		/// multiply world height for shadow size, usually 1 or above
		/// </summary>
		public float shadowScale;
		
		/// <summary>
		/// used when bouncing, makes out jump less by this amount every we bounce depending on what our world height is (small is lower jump, high is larger jump)
		/// </summary>
		public float bounceDecreaseScale;
		
		/// <summary>
		/// Delays bounce for this ball's balls
		/// </summary>
		public float delayBounceMax;
		
		/// <summary>
		/// fireball scale when ball is kicked with power
		/// </summary>
		public float fireballScale;
		
		/// <summary>
		/// dust scale for when sliding or particle effects such as slide_yellow
		/// </summary>
		public float dustScale;
		
		/// <summary>
		/// puff scale for a flash effect for this player from kicking or shooting
		/// </summary>
		public float puffScale;

		/// <summary>
		/// how much the ball is affected by gravity when airborne
		/// </summary>
		public float gravityScale;
		
		/// <summary>
		/// slow down animation time when ball is spinning, used for the ball
		/// </summary>
		public float animationSpinSlowdownScale;

		/// <summary>
		/// slow down animation time when idle
		/// </summary>
		public float animationIdleSlowdownScale;
		
		/// <summary>
		/// when the ball hits the net, this is how much energy to lose.  1 being the most energy from hitting the wall, .1 being low energy
		/// </summary>
		public float bounceNetScale;
		
		/// <summary>
		/// GBParticleManager.particleTypes number for the ball to spawn when it hits the ground
		/// </summary>
		public int bounceParticle;
		
		/// <summary>
		///If is a bomb and explodes with a knockback of x radius from the sprite with the ball
		/// </summary>
		public bool isBomb;
		public float bombBlastRadius;
		
		/// <summary>
		/// time between each bomb explosion
		/// </summary>
		public float bombBlastIntervals;


		/// <summary>
		/// this is the index to the animations
		/// [x, y]
		/// x = state [idle, run, kick, slide, fall, dive, hold, throw_in, header, bicycle, throw_ball]
		/// y = direction [up, up_right, right, down_right, down, down_left, left, up_left]
		/// </summary>
		public int[,] animationIndex = new int[(int)states.maxStates, 8];

		#region Constructor/Destructor Functions
		
		/// <summary>
		/// Constructor
		/// </summary>
		public GBSpriteProperties()
		{
			Init(false);
		}
		
		#endregion


		#region Init Functions

		/// <summary>
		/// Init this class
		/// </summary>
		private void Init(bool cleanUp)
		{
			// Cleanup keeps the arrays for the caller to null. A fresh init allocates six default
			// pivots at the centre of a 16x16 frame.
			if (!cleanUp)
			{
				size = new Vector2(16, 16);
				pivot = new Vector2[maxPivots];
				for (int i=0; i<maxPivots; i++)
					pivot[i] = new Vector2(8f, 8f);
				shadowPivot = new Vector2(8f, 8f);
				visibleRect = new Rect(0f, 0f, 16f, 16f);
				bounds = new Bounds[4];
			}

			texture = null;
			drawScale = 1f;
			extraScale = 1f;

			baseWorldHeight = 16f;
			worldHeight = 16f;

			shadowScale = 1f;

			// -1 marks a missing animation; SetAnimationIndices in GBSprite tests for it.
			if (animationIndex != null)
			{
				for (int j=0; j<(int)states.maxStates; j++)
				{
					for (int k=0; k<8; k++)
					{
						animationIndex[j, k] = -1;
					}
				}
			}
			
			bounceDecreaseScale = 0f;
			delayBounceMax = 0f;
			fireballScale = 1.0f;
			dustScale = 1.0f;
			puffScale = 1.0f;
			gravityScale = 1.0f;
			animationSpinSlowdownScale = 1.0f;
			animationIdleSlowdownScale = 1.0f;
			bounceNetScale = 1.0f;
			bounceParticle = 1; // GBParticleManager.particleTypes.ball_dust
			
			isBomb = false;
			bombBlastRadius = 0f;
			bombBlastIntervals = 0;
		}

		/// <summary>
		/// cleanup
		/// </summary>
		public void CleanUp()
		{
			Init(true);
			
			pivot = null;
			bounds = null;
		}
		
		#endregion


		#region Property Functions

		/// <summary>
		/// Gets the texture property
		/// </summary>
		public Texture GetTexture()
		{
			return texture;
		}
		
		/// <summary>
		/// Sets the texture property
		/// </summary>
		public void SetTexture(Texture newTexture)
		{
			texture = newTexture;
		}

		/// <summary>
		/// Gets the size property
		/// </summary>
		public Vector2 Size
		{
			get { return size; }
		}

		/// <summary>
		/// Gets the pivot property
		/// </summary>
		public Vector2[] Pivot
		{
			get { return pivot; }
		}
		
		/// <summary>
		/// Gets the shadow pivot
		/// </summary>
		public Vector2 ShadowPivot
		{
			get { return shadowPivot; }
		}
		
		/// <summary>
		/// Gets the visible rect property
		/// </summary>
		public Rect VisibleRect
		{
			get { return visibleRect; }
		}
		
		#endregion

		/// <summary>
		/// load the texture and the sprite properties
		/// </summary>
		/// <param name="textureFileName"></param>
		/// <param name="propertiesXmlFileName"></param>
		/// <param name="cameraDrawScale"></param>
		public bool Load(string textureFileName, string propertiesXmlFileName, float cameraDrawScale)
		{
			// load the picture
			if (textureFileName != null && textureFileName.Length > 0)
			{
				texture = GBUtils.LoadTexture(textureFileName);
			}
			
			// load the sprite properties
			TextAsset spriteFile = GBUtils.LoadTextFile(propertiesXmlFileName);
			if (spriteFile != null)
			{
				// parse the file
				XmlDocument xmlDoc = new XmlDocument();
				if (xmlDoc != null)
				{
					// With no resolver, external entities and DTDs are not fetched while parsing.
					xmlDoc.XmlResolver = null;
					// Load the xml file into the XmlDocument
					xmlDoc.LoadXml(spriteFile.text);
					if (xmlDoc.FirstChild != null)
					{
						// grab the root xml node
						XmlNode rootNode = xmlDoc.FirstChild.NextSibling;
						if (rootNode != null && rootNode.HasChildNodes)
						{
							// grab the states
							XmlNode propertyNode = rootNode["properties"];
							if (propertyNode != null && propertyNode.HasChildNodes)
							{
								XmlNode xmlRootNode = propertyNode["base_world_size"];
								XmlAttribute attribute;
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["height"];
									// Numbers are parsed with the invariant culture so a decimal
									// point works under any system locale; bad values throw rather
									// than fall back.
									if (attribute != null) baseWorldHeight = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
								
								xmlRootNode = propertyNode["world_size"];
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["height"];
									if (attribute != null) worldHeight = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["extra_scale"];
									if (attribute != null) extraScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
								
								xmlRootNode = propertyNode["size"];
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["width"];
									if (attribute != null) size.x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["height"];
									if (attribute != null) size.y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
								
								if (pivot != null)
								{
									xmlRootNode = propertyNode["pivot"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["x"];
										if (attribute != null) pivot[0].x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["y"];
										if (attribute != null) pivot[0].y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									}
									
									xmlRootNode = propertyNode["pivot2"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["x"];
										if (attribute != null) pivot[1].x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["y"];
										if (attribute != null) pivot[1].y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									}
									
									xmlRootNode = propertyNode["pivot3"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["x"];
										if (attribute != null) pivot[2].x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["y"];
										if (attribute != null) pivot[2].y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									}
									
									xmlRootNode = propertyNode["pivot4"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["x"];
										if (attribute != null) pivot[3].x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["y"];
										if (attribute != null) pivot[3].y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									}
									
									xmlRootNode = propertyNode["pivot5"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["x"];
										if (attribute != null) pivot[4].x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["y"];
										if (attribute != null) pivot[4].y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									}
									
									xmlRootNode = propertyNode["pivot6"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["x"];
										if (attribute != null) pivot[5].x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["y"];
										if (attribute != null) pivot[5].y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									}
								}
								
								xmlRootNode = propertyNode["shadow_pivot"];
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["x"];
									if (attribute != null) shadowPivot.x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["y"];
									if (attribute != null) shadowPivot.y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
								
								xmlRootNode = propertyNode["visible_rect"];
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["x"];
									if (attribute != null) visibleRect.x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["y"];
									if (attribute != null) visibleRect.y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["width"];
									if (attribute != null) visibleRect.width = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["height"];
									if (attribute != null) visibleRect.height = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
								
								// Bounds go in the order pph, ppa, bph, bpa, matching GetBounds
								// indices 0 to 3; a missing node leaves that slot at the default
								// zero-size bounds.
								for (int i=0; i<4; i++)
								{
									xmlRootNode = null;
									Vector3 boundsSize = Vector3.zero;
									if (i == 0)			xmlRootNode = propertyNode["bounds_pph"];
									else if (i == 1)	xmlRootNode = propertyNode["bounds_ppa"];
									else if (i == 2)	xmlRootNode = propertyNode["bounds_bph"];
									else if (i == 3)	xmlRootNode = propertyNode["bounds_bpa"];
									if (xmlRootNode != null)
									{
										attribute = xmlRootNode.Attributes["width"];
										if (attribute != null) boundsSize.x = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["height"];
										if (attribute != null) boundsSize.y = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										attribute = xmlRootNode.Attributes["depth"];
										if (attribute != null) boundsSize.z = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
										bounds[i] = new Bounds(Vector3.zero, boundsSize);
									}
								}
								
								// ball
								xmlRootNode = propertyNode["ball"];
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["gravity_scale"];
									if (attribute != null) gravityScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["bounce_descrease_scale"];
									if (attribute != null) bounceDecreaseScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["delay_bounce"];
									if (attribute != null) delayBounceMax = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["fireball_scale"];
									if (attribute != null) fireballScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["dust_scale"];
									if (attribute != null) dustScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["puff_scale"];
									if (attribute != null) puffScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["anima_spin_slowdown_scale"];
									if (attribute != null) animationSpinSlowdownScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["anima_idle_slowdown_scale"];
									if (attribute != null) animationIdleSlowdownScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["bounce_net_scale"];
									if (attribute != null) bounceNetScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["bounce_particle"];
									// This attribute is parsed without the invariant culture,
									// unlike the float fields.
									if (attribute != null) bounceParticle = int.Parse(attribute.Value);
									attribute = xmlRootNode.Attributes["is_bomb"];
									if (attribute != null) isBomb = bool.Parse(attribute.Value);
									attribute = xmlRootNode.Attributes["bomb_radius"];
									if (attribute != null) bombBlastRadius = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
									attribute = xmlRootNode.Attributes["bomb_intervals"];
									if (attribute != null) bombBlastIntervals = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
								
								xmlRootNode = propertyNode["misc"];
								if (xmlRootNode != null)
								{
									attribute = xmlRootNode.Attributes["shadow_scale"];
									if (attribute != null) shadowScale = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
								}
							}
							
							// Draw scale is recomputed whenever the root is found, even without a
							// properties node, so the defaults still yield a scale.
							SetDrawScale(cameraDrawScale);
							return true;
						}
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// set the indices of the animations from manager
		/// </summary>
		public void SetAnimationIndices(GBAnimaManager animationManager)
		{
			if (animationManager == null || animationIndex == null) return;
			
			// idle
			animationIndex[(int)states.idle, 0] = animationManager.GetAnimationIndex("idle_u");
			animationIndex[(int)states.idle, 1] = animationManager.GetAnimationIndex("idle_ur");
			animationIndex[(int)states.idle, 2] = animationManager.GetAnimationIndex("idle_r");
			animationIndex[(int)states.idle, 3] = animationManager.GetAnimationIndex("idle_dr");
			animationIndex[(int)states.idle, 4] = animationManager.GetAnimationIndex("idle_d");
			animationIndex[(int)states.idle, 5] = animationManager.GetAnimationIndex("idle_dl");
			animationIndex[(int)states.idle, 6] = animationManager.GetAnimationIndex("idle_l");
			animationIndex[(int)states.idle, 7] = animationManager.GetAnimationIndex("idle_ul");
			
			// run
			animationIndex[(int)states.run, 0] = animationManager.GetAnimationIndex("run_u");
			animationIndex[(int)states.run, 1] = animationManager.GetAnimationIndex("run_ur");
			animationIndex[(int)states.run, 2] = animationManager.GetAnimationIndex("run_r");
			animationIndex[(int)states.run, 3] = animationManager.GetAnimationIndex("run_dr");
			animationIndex[(int)states.run, 4] = animationManager.GetAnimationIndex("run_d");
			animationIndex[(int)states.run, 5] = animationManager.GetAnimationIndex("run_dl");
			animationIndex[(int)states.run, 6] = animationManager.GetAnimationIndex("run_l");
			animationIndex[(int)states.run, 7] = animationManager.GetAnimationIndex("run_ul");
			
			// kick
			animationIndex[(int)states.kick, 0] = animationManager.GetAnimationIndex("kick_u");
			animationIndex[(int)states.kick, 1] = animationManager.GetAnimationIndex("kick_ur");
			animationIndex[(int)states.kick, 2] = animationManager.GetAnimationIndex("kick_r");
			animationIndex[(int)states.kick, 3] = animationManager.GetAnimationIndex("kick_dr");
			animationIndex[(int)states.kick, 4] = animationManager.GetAnimationIndex("kick_d");
			animationIndex[(int)states.kick, 5] = animationManager.GetAnimationIndex("kick_dl");
			animationIndex[(int)states.kick, 6] = animationManager.GetAnimationIndex("kick_l");
			animationIndex[(int)states.kick, 7] = animationManager.GetAnimationIndex("kick_ul");
			
			// slide
			animationIndex[(int)states.slide, 0] = animationManager.GetAnimationIndex("slide_u");
			animationIndex[(int)states.slide, 1] = animationManager.GetAnimationIndex("slide_ur");
			animationIndex[(int)states.slide, 2] = animationManager.GetAnimationIndex("slide_r");
			animationIndex[(int)states.slide, 3] = animationManager.GetAnimationIndex("slide_dr");
			animationIndex[(int)states.slide, 4] = animationManager.GetAnimationIndex("slide_d");
			animationIndex[(int)states.slide, 5] = animationManager.GetAnimationIndex("slide_dl");
			animationIndex[(int)states.slide, 6] = animationManager.GetAnimationIndex("slide_l");
			animationIndex[(int)states.slide, 7] = animationManager.GetAnimationIndex("slide_ul");
			
			// fall
			animationIndex[(int)states.fall, 0] = animationManager.GetAnimationIndex("fall_u");
			animationIndex[(int)states.fall, 1] = animationManager.GetAnimationIndex("fall_ur");
			animationIndex[(int)states.fall, 2] = animationManager.GetAnimationIndex("fall_r");
			animationIndex[(int)states.fall, 3] = animationManager.GetAnimationIndex("fall_dr");
			animationIndex[(int)states.fall, 4] = animationManager.GetAnimationIndex("fall_d");
			animationIndex[(int)states.fall, 5] = animationManager.GetAnimationIndex("fall_dl");
			animationIndex[(int)states.fall, 6] = animationManager.GetAnimationIndex("fall_l");
			animationIndex[(int)states.fall, 7] = animationManager.GetAnimationIndex("fall_ul");
			
			// dive
			animationIndex[(int)states.dive, 0] = animationManager.GetAnimationIndex("dive_u");
			animationIndex[(int)states.dive, 1] = animationManager.GetAnimationIndex("dive_ur");
			animationIndex[(int)states.dive, 2] = animationManager.GetAnimationIndex("dive_r");
			animationIndex[(int)states.dive, 3] = animationManager.GetAnimationIndex("dive_dr");
			animationIndex[(int)states.dive, 4] = animationManager.GetAnimationIndex("dive_d");
			animationIndex[(int)states.dive, 5] = animationManager.GetAnimationIndex("dive_dl");
			animationIndex[(int)states.dive, 6] = animationManager.GetAnimationIndex("dive_l");
			animationIndex[(int)states.dive, 7] = animationManager.GetAnimationIndex("dive_ul");
			
			// hold
			animationIndex[(int)states.hold, 0] = animationManager.GetAnimationIndex("hold_u");
			animationIndex[(int)states.hold, 1] = animationManager.GetAnimationIndex("hold_ur");
			animationIndex[(int)states.hold, 2] = animationManager.GetAnimationIndex("hold_r");
			animationIndex[(int)states.hold, 3] = animationManager.GetAnimationIndex("hold_dr");
			animationIndex[(int)states.hold, 4] = animationManager.GetAnimationIndex("hold_d");
			animationIndex[(int)states.hold, 5] = animationManager.GetAnimationIndex("hold_dl");
			animationIndex[(int)states.hold, 6] = animationManager.GetAnimationIndex("hold_l");
			animationIndex[(int)states.hold, 7] = animationManager.GetAnimationIndex("hold_ul");
			
			// throw_in
			animationIndex[(int)states.throw_in, 0] = animationManager.GetAnimationIndex("throwin_u");
			animationIndex[(int)states.throw_in, 1] = animationManager.GetAnimationIndex("throwin_ur");
			animationIndex[(int)states.throw_in, 2] = animationManager.GetAnimationIndex("throwin_r");
			animationIndex[(int)states.throw_in, 3] = animationManager.GetAnimationIndex("throwin_dr");
			animationIndex[(int)states.throw_in, 4] = animationManager.GetAnimationIndex("throwin_d");
			animationIndex[(int)states.throw_in, 5] = animationManager.GetAnimationIndex("throwin_dl");
			animationIndex[(int)states.throw_in, 6] = animationManager.GetAnimationIndex("throwin_l");
			animationIndex[(int)states.throw_in, 7] = animationManager.GetAnimationIndex("throwin_ul");
			
			// header
			animationIndex[(int)states.header, 0] = animationManager.GetAnimationIndex("head_u");
			animationIndex[(int)states.header, 1] = animationManager.GetAnimationIndex("head_ur");
			animationIndex[(int)states.header, 2] = animationManager.GetAnimationIndex("head_r");
			animationIndex[(int)states.header, 3] = animationManager.GetAnimationIndex("head_dr");
			animationIndex[(int)states.header, 4] = animationManager.GetAnimationIndex("head_d");
			animationIndex[(int)states.header, 5] = animationManager.GetAnimationIndex("head_dl");
			animationIndex[(int)states.header, 6] = animationManager.GetAnimationIndex("head_l");
			animationIndex[(int)states.header, 7] = animationManager.GetAnimationIndex("head_ul");
			
			// bicycle
			animationIndex[(int)states.bicycle, 0] = animationManager.GetAnimationIndex("bicycle_u");
			animationIndex[(int)states.bicycle, 1] = animationManager.GetAnimationIndex("bicycle_ur");
			animationIndex[(int)states.bicycle, 2] = animationManager.GetAnimationIndex("bicycle_r");
			animationIndex[(int)states.bicycle, 3] = animationManager.GetAnimationIndex("bicycle_dr");
			animationIndex[(int)states.bicycle, 4] = animationManager.GetAnimationIndex("bicycle_d");
			animationIndex[(int)states.bicycle, 5] = animationManager.GetAnimationIndex("bicycle_dl");
			animationIndex[(int)states.bicycle, 6] = animationManager.GetAnimationIndex("bicycle_l");
			animationIndex[(int)states.bicycle, 7] = animationManager.GetAnimationIndex("bicycle_ul");
			
			// throw
			animationIndex[(int)states.throw_ball, 0] = animationManager.GetAnimationIndex("throw_u");
			animationIndex[(int)states.throw_ball, 1] = animationManager.GetAnimationIndex("throw_ur");
			animationIndex[(int)states.throw_ball, 2] = animationManager.GetAnimationIndex("throw_r");
			animationIndex[(int)states.throw_ball, 3] = animationManager.GetAnimationIndex("throw_dr");
			animationIndex[(int)states.throw_ball, 4] = animationManager.GetAnimationIndex("throw_d");
			animationIndex[(int)states.throw_ball, 5] = animationManager.GetAnimationIndex("throw_dl");
			animationIndex[(int)states.throw_ball, 6] = animationManager.GetAnimationIndex("throw_l");
			animationIndex[(int)states.throw_ball, 7] = animationManager.GetAnimationIndex("throw_ul");
		}
		
		
		/// <summary>
		/// Sets the draw scale from the camera draw scale
		/// </summary>
		public void SetDrawScale(float cameraDrawScale)
		{
			// get the draw scale
			if (worldHeight != 0f)
			{
				// Scales the sprite so its world height matches the base height at the camera
				// scale. For example, base 16, extra 1, camera 2, world height 32 gives 1.
				drawScale = baseWorldHeight * extraScale * cameraDrawScale / worldHeight;
			}
		}
		
		/// <summary>
		/// Gets the bounds
		/// </summary>
		public Bounds GetBounds(int index)
		{
			// An out-of-range index returns an empty Bounds instead of throwing; a null bounds
			// array after CleanUp still throws.
			if (index >= 0 && index < 4)
			{
				return bounds[index];
			}
			return new Bounds();
		}
	}

	#region Class Variables

	// The linked sprite reference

	private LinkedSpriteManager spriteManager;
	private GameObject smGameObject;
	private Sprite2 smSprite;
	private float gameObjectAngle;
	private int gameObjectAnimationIndex;
	private int gameObjectFrameIndex;
	public Vector3 gameObjectPosition;			// messy, just check to see if game object is moved or not
	private float gameObjectScale;
	
	private LinkedSpriteManager shadowSpriteManager;
	private GameObject shadowSmGameObject;
	private Sprite2 shadowSmSprite;
	private float shadowGameObjectAngle;
	private int shadowGameObjectAnimationIndex;
	private int shadowGameObjectFrameIndex;
	private Vector3 shadowGameObjectPosition;	// messy, just check to see if game object is moved or not
	private float shadowGameObjectScale;
	
	private LinkedSpriteManager reflectionSpriteManager;
	private GameObject reflectionSmGameObject;
	private Sprite2 reflectionSmSprite;

	// Variables

	public MainGame mainGame;
	
	/// <summary>
	/// this is whether we're either a forward, defence or goalkeeper
	/// </summary>
	public types type;
	
	/// <summary>
	/// who this player is playing for (home or away)
	/// </summary>
	public GBTeam team;
	
	/// <summary>
	/// who this player is against
	/// </summary>
	public GBTeam otherTeam;
	
	/// <summary>
	/// left wing, left mid, left back ... centre forward, centre mid, centre back ... right wing, right mid, right back
	/// 0,12				15				23,9
	/// </summary>
	public int preferredVerticalPos;
	
	public Vector2 pos;
	public Vector2 screenPos;
	public Vector2 startPos;
	public float height;
	public float moveHeight;
	public float bounceForce;
	public float maxHeight;
	public float delayBounceTime;
	public bool stickToGround;
	
	/// <summary>
	/// State = idle, run, jump, kick, fall - all states that affect
	/// </summary>
	public states state;
	
	/// <summary>
	/// direction 8 way [up, up_right, right, down_right, down, down_left, left, up_left]
	/// </summary>
	private int direction;
	
	// the higher the value the lower it goes back to the screen (lower = lower on the screen)
	public float sortDepth;
	
	/// <summary>
	/// this is the final angle to be used when drawing the sprite (in degrees)
	/// </summary>
	public float angle;

	/// <summary>
	/// this is the final scale to be used when drawing the sprite
	/// </summary>
	public float scale;
	
	/// <summary>
	/// scale multiplier applied to shadow draw scale
	/// </summary>
	public float shadowScale;
	
	/// <summary>
	/// the higher the value the lower it goes back to the screen (lower = lower on the screen)
	/// </summary>
	public float shadowSortDepth;
	
	/// <summary>
	/// the higher the value the lower it goes back to the screen (lower = lower on the screen)
	/// </summary>
	public float reflectionSortDepth;

	/// <summary>
	/// this is the gameObject properties
	/// </summary>
	private GBSpriteProperties properties;
	private GBSpriteProperties shadowProperties;
	private GBSpriteProperties reflectionProperties;

	/// <summary>
	/// this is the animation maananger for this object
	/// </summary>
	public GBAnimaManager animaManager;
	public GBAnimaManager shadowAnimaManager;
	public GBAnimaManager reflectionAnimaManager;

	/// <summary>
	/// shadow animation index
	/// </summary>
	public int shadowAnimationIndex;
	
	/// <summary>
	/// bicycle kick frame for the ball (1, or 2) with whether the ball is inside the foot during the bicycle kick = 1,
	/// or whether the ball is above the head = 2
	/// </summary>
	public int bicycleKickFrame;
	
	/// <summary>
	/// whether we have a shadow or not
	/// </summary>
	public bool hasShadow;
	
	/// <summary>
	/// whether to have reflections or not (forward and defence only for now)
	/// </summary>
	public bool hasReflection;
	
	/// <summary>
	/// to display the pivot we want (eg. for when there's multiple texture atlases we need to factor in for this one)
	/// </summary>
	public int pivotIndex;

	/// <summary>
	/// the colour to use when drawing the texture
	/// </summary>
	public Color colour;
	
	/// <summary>
	/// the colour to use when drawing the shadow's texture
	/// </summary>
	public Color shadowColour;
	
	/// <summary>
	/// the colour to use when drawing the reflections texture
	/// </summary>
	public Color reflectionColour;

	/// <summary>
	/// whether this player has a slide animation or not (for when it's one controller playing the game and he doesn't have one)
	/// </summary>
	public bool hasSlideAnimation;
	
	/// <summary>
	/// this player does not have a throw_ball animation
	/// </summary>
	public bool hasThrowBallAnimation;


	/// <summary>
	/// the stamina of this sprite
	/// </summary>
	public float stamina = 1.0f;

	/// <summary>
	/// the speed the class is moving at (distance from start time reaching end time)
	/// </summary>
	public float speed;

	/// <summary>
	/// the direction the gameobject is facing and looking (can be 360 degree here)
	/// </summary>
	public Vector2 lookVector;
	private Vector2 snapLookVector;

	/// <summary>
	/// the direction the gameobject is moving to (can be 360 degree here)
	/// </summary>
	public Vector2 moveVector;
	private Vector2 snapMoveVector;
	private Vector2 snapMoveBallVector;

	/// <summary>
	/// the distance the gameobject has moved (is cleared when changing direction)
	/// </summary>
	public float moveDistance;

	/// <summary>
	/// this is a timer to count how long the ball has not been with us
	/// </summary>
	public float lastTimeHadBall;

	/// <summary>
	/// this is a timer to count how long we have the ball (is cleared when receiving the ball)
	/// </summary>
	public float haveBallTime;

	/// <summary>
	/// the valid pass angle degrees when the ball is distributed to us (in valid pass degrees)
	/// </summary>
	public float validPassAngle;

	/// <summary>
	/// the player who was kicking the ball can not touch the ball until the timer is over zero
	/// </summary>
	public float cannotTouchBallTimer;

	/// <summary>
	/// tackle times
	/// </summary>
	public float delaySlidingTime;
	public float delaySlideChangeDirection;
	public float delayDiveTime;
	public float delayThrowBallTime;
	public float delayWaitForOtherTeamToRunBackTime;
	public bool divingAtBaller;
	
	// when blocking someone, sidesteps to the left or right, random choice different each time, this is duration in seconds of that movement
	public float sideStepTime;
	public float delaySideStepTime;
	public float slideSpinTime;
	public bool isSpinning;
	public float slideSpinDistance;

	/// <summary>
	/// anchor position to rotate around or smooth damp to
	/// </summary>
	public Vector2 anchor;

	/// <summary>
	/// gravity timer for how long to wait before counting as a new jump
	/// </summary>
	public float gravityTime;
	
	/// <summary>
	/// Whether this gameobject is visible
	/// </summary>
	public Rect visibleRect;
	public bool isVisible;
	public bool isPartlyOrCompletelyOffScreen;
	
	/// <summary>
	/// whether we can render this gameobject
	/// </summary>
	public bool renderMe;
	
	/// <summary>
	/// Bounds pp human,/ ai, bounds bp human,/ ai
	/// </summary>
	private Bounds boundsPpHuman;
	private Bounds boundsPpAi;
	private Bounds boundsBpHuman;
	private Bounds boundsBpAi;
	
	// AI values //
	
	/// <summary>
	/// Zones - 1 forward, 2 mid, 3 defence
	/// </summary>
	public int zone;
	public int zonePending;
	public float zonePendingTimer;
	
	public GBField.GBGrid grid;
	public GBField.GBGrid targetGrid;
	public int gridWeight;	// 1 to 4 which weight this type of grid is
	
	// target position, let's find a target position and move to it
	public bool gotoTargetPos;
	public Vector2 targetPos;
	public float targetPosRadius;
	public float targetPosUpdateDirectionTime;
	public float prevTargetPosDistance;
	
	// a target sprite we're moving towards
	public GBSprite targetSprite;
	public float targetSpriteRadiusSquared;		// closest distance before we reach the player
	public float targetSpriteRadiusSquaredMax;	// if the distance apart is greater than this distance we will update the direction every certain amount of time
	public float targetSpriteUpdateDirectionTime;
	public float prevTargetSpriteDistance;		// how far away we were from our target sprite last update
	
	// mark player, move to target sprite to mark that player by adding distance, and update the gotoTargetPos/ targetSprite to the target position of that sprite
	public GBSprite markPlayer;
	public GBSprite markedByPlayer;

	public GBSprite ballerSlideTarget;
	public GBSprite slideTarget;
	public float slideSqrDistanceAtStart;
	
	public float painDelay;
	
	public int aiTrackBallChangePlayerCounter;
	
	public float aiTooCloseToBallerTimer;
	public float aiForwardFindOpenSpotTimer;
	public float aiBackwardFindOpenSpotTimer;
	public float aiRunForwardTimer;
	public float aiRunBackwardTimer;
	public float aiRunToOpenSpotBetweenZonesInRowTimer;
	public float aiDelayMarkTimer;
	public bool aiRunningToGoalkeeperArea;
	public float aiGoalkeeperFollowBallInGoalkeeperArea;
	public bool aiRunningToOpenSpotFromPredator;
	public bool aiRunningStraightBackwards;
	public bool aiRunningStraightForwards;
	
	public float aiForceDelayUpdateTime;
	
	public bool aiPassToForemost;

	#endregion

    /// <summary>
    /// Read once in the constructor from the "stat_5" preference; when set, a human-controlled
    /// team's slides never get a random spin distance.
    /// </summary>
    bool isfull = false;
    #region Constructor/Destructor Functions

    /// <summary>
    /// Initialize this sprite
    /// </summary>
    public GBSprite(types newType, states newState, Vector2 newPos, int newDirection, int newPreferredVerticalPos, GBAnimaManager sharedAnimaManager, GBSpriteProperties sharedProperties, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab, GameObject spriteGameObjectPrefab, bool hasShadow, GBSpriteProperties sharedShadowProperties, LinkedSpriteManager sharedShadowSpriteManager, GBAnimaManager sharedShadowAnimaManager, bool hasReflection, Color reflectionColour, GBSpriteProperties sharedReflectionsProperties, LinkedSpriteManager sharedReflectionsSpriteManager, GBAnimaManager sharedReflectionAnimaManager)
    {
        Init();
        // Only the exact stored value 5 sets the flag; a missing key reads as 1 and leaves it
        // false.
        if (PlayerPrefs.GetInt("stat_5", 1) == 5)
        {
            isfull = true;
        }

        type = newType;
		// SetState runs before mainGame and team are set. Starting in slide, fall, dive or hold
		// would reach team or mainGame members while they are null.
		SetState(newState, null);
		pos = new Vector2(newPos.x, newPos.y);
		startPos = new Vector2(newPos.x, newPos.y);
		direction = newDirection;
		preferredVerticalPos = newPreferredVerticalPos;
		this.hasShadow = hasShadow;
		this.hasReflection = hasReflection;
		this.reflectionColour = reflectionColour;
		
		// create the game object
		if (spriteManagerPrefab != null && spriteMaterialPrefab != null)
		{
			spriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
		}
		if (spriteGameObjectPrefab != null)
		{
			smGameObject = GameObject.Instantiate(spriteGameObjectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			if (smGameObject != null)
			{
				smGameObject.name = type.ToString();
			}
			
			if (hasShadow)
			{
				shadowProperties = sharedShadowProperties;
				shadowSpriteManager = sharedShadowSpriteManager;
				shadowAnimaManager = sharedShadowAnimaManager;
				shadowSmGameObject = GameObject.Instantiate(spriteGameObjectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				if (shadowSmGameObject != null)
				{
					shadowSmGameObject.name = type.ToString() + "_shadow";
				}
			}
			
			if (hasReflection)
			{
				// clone sprite manager for Reflection
				if (sharedReflectionsSpriteManager != null)
				{
					reflectionSpriteManager = sharedReflectionsSpriteManager;
				}
				else
				{
					reflectionSpriteManager = GBUtils.CopySpriteManager(1, spriteManagerPrefab, spriteMaterialPrefab);
				}
				
				// create animaManager
				if (sharedReflectionAnimaManager != null)
				{
					// Each sprite gets its own copy of the animation manager so frames advance
					// independently, while properties and textures stay shared.
					reflectionAnimaManager = new GBAnimaManager(sharedReflectionAnimaManager);
				}
				else if (sharedAnimaManager != null)
				{
					reflectionAnimaManager = new GBAnimaManager(sharedAnimaManager);
				}
				
				reflectionSmGameObject = GameObject.Instantiate(spriteGameObjectPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				if (reflectionSmGameObject != null)
				{
					reflectionSmGameObject.name = type.ToString() + "_reflection";
				}
				
				// store the same properties
				if (sharedReflectionsProperties != null)	// reflection has the same texture as the original texture, but with a copied sprite manager
				{
					ReflectionProperties = sharedReflectionsProperties;
				}
				else
				{
					ReflectionProperties = sharedProperties;
				}
			}
		}
		
		// clone animaManager
		if (sharedAnimaManager != null)
		{
			animaManager = new GBAnimaManager(sharedAnimaManager);
		}
		
		// store the same properties
		if (sharedProperties != null)
		{
			// This is assigned last so that the shadow manager and game objects already exist when
			// the setter adds their sprites.
			Properties = sharedProperties;
		}
	}
	
	#endregion
	
	
	#region Properties Functions
	
	/// <summary>
	/// Gets the direction property
	/// </summary>
	public int Direction
	{
		get
		{
			return direction;
		}
		set
		{
			// Out-of-range values are clamped, not wrapped: -1 becomes 0 and 9 becomes 7.
			// AddDirection is the method that wraps.
			if (direction != value)
			{
				direction = value;
				if (direction < 0)
				{
					direction = 0;
				}
				else if (direction > 7)
				{
					direction = 7;
				}
				
				// change animations if we're stationary
				SwitchAnimation(true);
			}
		}
	}
	
	/// <summary>
	/// Gets the snapped move vector (in 8 directions)
	/// </summary>
	public Vector2 SnapMoveVector
	{
		get
		{
			return snapMoveVector;
		}
		set
		{
			// The 8-way snap only updates after a 30 degree turn and the 16-way ball snap after a
			// 15 degree turn. This hysteresis stops the snapped vector flickering near a boundary.
			if (Vector2.Angle(snapMoveVector, value) >= 30)
			{
				// false keeps this setter from also resetting the ball and look snaps, which are
				// handled by their own threshold below.
				ResetSnapMoveVector(MainGame.GetDirectionFromVector(value), false);
			}
			
			if (Vector2.Angle(snapMoveBallVector, value) >= 15)
			{
				ResetSnapMoveBallVector(MainGame.GetDirection16FromVector(value));
			}
		}
	}

	/// <summary>
	/// Gets the snapped move ball vector (in 16 directions)
	/// </summary>
	public Vector2 SnapMoveBallVector
	{
		get { return snapMoveBallVector; }
	}
	
	/// <summary>
	/// Gets the snapped look vector (in 16 directions)
	/// </summary>
	public Vector2 SnapLookVector
	{
		get
		{
			return snapLookVector;
		}
		set
		{
			if (Vector2.Angle(snapLookVector, value) >= 15)
			{
				ResetSnapLookVector(MainGame.GetDirection16FromVector(value));
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the sprite properties
	/// </summary>
	public GBSpriteProperties Properties
	{
		get
		{
			return properties;
		}
		set
		{
			properties = value;
			// Replacing properties always adds a new Sprite2 to the manager without removing the
			// old one. Assign it once per sprite.
			if (properties.GetTexture() != null && spriteManager != null && spriteManager.material != null)
			{
				spriteManager.material.color = Color.white;
				spriteManager.material.mainTexture = properties.GetTexture();
			}
			
			// The shadow sprite is added here as well, so the shadow fields must be set before
			// Properties is assigned; the constructor does this.
			smSprite = GBUtils.AddSpriteToSpriteManager(spriteManager, smGameObject);
			
			if (hasShadow)
			{
				shadowSmSprite = GBUtils.AddSpriteToSpriteManager(shadowSpriteManager, shadowSmGameObject);
			}
		}
	}

	/// <summary>
	/// Gets or sets the reflection sprite properties
	/// </summary>
	public GBSpriteProperties ReflectionProperties
	{
		get
		{
			return reflectionProperties;
		}
		set
		{
			reflectionProperties = value;
			if (reflectionProperties.GetTexture() != null && reflectionSpriteManager != null && reflectionSpriteManager.material != null)
			{
				reflectionSpriteManager.material.color = Color.white;
				reflectionSpriteManager.material.mainTexture = reflectionProperties.GetTexture();
			}
			
			reflectionSmSprite = GBUtils.AddSpriteToSpriteManager(reflectionSpriteManager, reflectionSmGameObject);
		}
	}
	
	#endregion

	#region Init Functions
	
	/// <summary>
	/// Init this class
	/// </summary>
	private void Init()
	{
		Init(false);
	}
	
	private void Init(bool cleanUp)
	{
		// Reset comes first; the fields that follow override the shared ones it clears, such as
		// startPos.
		Reset();
		
		if (!cleanUp)
		{
			// On cleanup the references are kept so CleanUp can still remove sprites and destroy
			// objects afterwards.
			smGameObject = null;
			shadowSmGameObject = null;
			reflectionSmGameObject = null;
			spriteManager = null;
			shadowSpriteManager = null;
			reflectionSpriteManager = null;
			smSprite = null;
			shadowSmSprite = null;
			reflectionSmSprite = null;
			properties = null;
			shadowProperties = null;
			reflectionProperties = null;
			animaManager = null;
			shadowAnimaManager = null;
			reflectionAnimaManager = null;
		}
		
		mainGame = null;
		type = types.invalid;
		team = null;
		otherTeam = null;
		preferredVerticalPos = 0;
		state = states.invalid;
		pos = Vector2.zero;
		renderMe = true;
		colour = Color.white;
		shadowColour = Color.white;
		reflectionColour = new Color(1f, 1f, 1f, .5f);
		direction = -1;
		sortDepth = 0f;
		angle = 0f;
		scale = 1f;
		shadowScale = 1f;
		shadowSortDepth = 0f;
		reflectionSortDepth = 0f;
		shadowAnimationIndex = -1;
		bicycleKickFrame = 0;
		hasShadow = false;
		hasReflection = false;
		pivotIndex = 0;
		hasSlideAnimation = false;
		hasThrowBallAnimation = false;
		speed = 0f;
		lookVector = Vector2.zero;
		moveVector = Vector2.zero;
		snapLookVector = Vector2.zero;
		snapMoveVector = Vector2.zero;
		snapMoveBallVector = Vector2.zero;
		anchor = Vector2.zero;
		if (!cleanUp)
		{
			boundsPpHuman = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
			boundsPpAi = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
			boundsBpHuman = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
			boundsBpAi = new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f));
			visibleRect = new Rect(0f, 0f, 1f, 1f);
		}
		ClearAiTimers();
	}

	/// <summary>
	/// Reset this class
	/// </summary>
	public void Reset(states newState, Vector2 newPos, int newDirection, int animationIndex, int animationFrameIndex)
	{
		Reset();
		
		SetState(newState, null);
		pos = newPos;
		direction = newDirection;

		if (animationIndex >= 0 && animaManager != null)
		{
			if (animationFrameIndex >= 0)
			{
				animaManager.SetAnimation(animationIndex, animationFrameIndex);
			}
			else
			{
				animaManager.SetAnimation(animationIndex);
			}
		}
	}
	
	/// <summary>
	/// Reset this class
	/// </summary>
	public void Reset()
	{
		gameObjectAngle = 0f;
		gameObjectAnimationIndex = -1;
		gameObjectFrameIndex = -1;
		gameObjectScale = 1f;
		
		shadowGameObjectAngle = 0f;
		shadowGameObjectAnimationIndex = -1;
		shadowGameObjectFrameIndex = -1;
		shadowGameObjectScale = 1f;

		screenPos = Vector2.zero;
		startPos = Vector2.zero;
		height = 0f;
		moveHeight = 0f;
		maxHeight = 0f;
		moveDistance = 0f;
		lastTimeHadBall = 0f;
		haveBallTime = 0f;
		validPassAngle = 0f;
		cannotTouchBallTimer = 0f;
		delaySlidingTime = 0f;
		delaySlideChangeDirection = 0f;
		delayDiveTime = 0f;
		delayThrowBallTime = 0f;
		delayWaitForOtherTeamToRunBackTime = 0f;
		divingAtBaller = false;
		sideStepTime = 0f;
		delaySideStepTime = 0f;
		slideSpinTime = 0f;
		isSpinning = false;
		slideSpinDistance = 0f;
		bounceForce = 0f;
		delayBounceTime = 0f;
		stickToGround = false;
		gravityTime = 0f;
		
		zone = -1;
		zonePending = -1;
		zonePendingTimer = 0f;
		grid = null;
		targetGrid = null;
		gridWeight = 0;
		isVisible = false;
		isPartlyOrCompletelyOffScreen = false;
		
		gotoTargetPos = false;
		targetPos = Vector2.zero;
		targetPosRadius = 0f;
		targetPosUpdateDirectionTime = 0f;
		prevTargetPosDistance = 0f;
		targetSprite = null;
		targetSpriteRadiusSquared = 0f;
		targetSpriteRadiusSquaredMax = 0f;
		targetSpriteUpdateDirectionTime = 0f;
		prevTargetSpriteDistance = 0f;
		
		markPlayer = null;
		markedByPlayer = null;

		ballerSlideTarget = null;
		slideTarget = null;
		slideSqrDistanceAtStart = 0f;
		painDelay = 0f;
		
		ClearAiTimers();
	}
	
	/// <summary>
	/// Reset the ai timers - when this sprite is used again, sets this sprite's initial ai timers
	/// </summary>
	public void ClearAiTimers()
	{
		aiTrackBallChangePlayerCounter = 0;
		
		aiTooCloseToBallerTimer = 0f;
		aiForwardFindOpenSpotTimer = 0f;
		aiBackwardFindOpenSpotTimer = 0f;
		aiRunForwardTimer = 0f;
		aiRunBackwardTimer = 0f;
		aiRunToOpenSpotBetweenZonesInRowTimer = 0f;
		aiDelayMarkTimer = 0f;
		aiRunningToGoalkeeperArea = false;
		aiGoalkeeperFollowBallInGoalkeeperArea = 0f;
		aiRunningToOpenSpotFromPredator = false;
		aiRunningStraightBackwards = false;
		aiRunningStraightForwards = false;
		
		aiForceDelayUpdateTime = 0f;
		
		aiPassToForemost = false;
	}
	
	/// <summary>
	/// cleanup
	/// </summary>
	public void CleanUp()
	{
		// Cleaning up calls CleanUp on properties and animation managers that other sprites may
		// share; each of those nulls the pivots and bounds for every holder.
		Init(true);
		
		if (properties != null)
		{
			properties.CleanUp();
			properties = null;
		}
		if (shadowProperties != null)
		{
			shadowProperties.CleanUp();
			shadowProperties = null;
		}
		if (reflectionProperties != null)
		{
			reflectionProperties.CleanUp();
			reflectionProperties = null;
		}

		if (animaManager != null)
		{
			animaManager.CleanUp();
			animaManager = null;
		}
		if (shadowAnimaManager != null)
		{
			shadowAnimaManager.CleanUp();
			shadowAnimaManager = null;
		}
		if (reflectionAnimaManager != null)
		{
			reflectionAnimaManager.CleanUp();
			reflectionAnimaManager = null;
		}
		
		// Sprites are removed from their managers before being cleared and detached, and game
		// objects are destroyed before the empty managers.
		if (reflectionSpriteManager != null && reflectionSmSprite != null)
		{
			reflectionSpriteManager.RemoveSprite(reflectionSmSprite);
		}
		if (spriteManager != null && smSprite != null)
		{
			spriteManager.RemoveSprite(smSprite);
		}
		if (shadowSpriteManager != null && shadowSmSprite != null)
		{
			shadowSpriteManager.RemoveSprite(shadowSmSprite);
		}
		if (reflectionSmSprite != null)
		{
			reflectionSmSprite.Clear();
			reflectionSmSprite.manager = null;
			reflectionSmSprite = null;
		}
		if (smSprite != null)
		{
			smSprite.Clear();
			smSprite.manager = null;
			smSprite = null;
		}
		if (shadowSmSprite != null)
		{
			shadowSmSprite.Clear();
			shadowSmSprite.manager = null;
			shadowSmSprite = null;
		}
		if (reflectionSmGameObject)
		{
			GameObject.Destroy(reflectionSmGameObject);
			reflectionSmGameObject = null;
		}
		if (smGameObject)
		{
			GameObject.Destroy(smGameObject);
			smGameObject = null;
		}
		if (shadowSmGameObject)
		{
			GameObject.Destroy(shadowSmGameObject);
			shadowSmGameObject = null;
		}
		// A sprite manager is destroyed only once no sprites or billboards remain in it, so shared
		// managers survive until their last user is gone.
		if (reflectionSpriteManager != null && reflectionSpriteManager.GetSpritesCount() <= 0 && reflectionSpriteManager.GetBillboardSpritesCount() <= 0)
		{
			reflectionSpriteManager.CleanUp();
			GameObject.Destroy(reflectionSpriteManager);
			reflectionSpriteManager = null;
		}
		if (spriteManager != null && spriteManager.GetSpritesCount() <= 0 && spriteManager.GetBillboardSpritesCount() <= 0)
		{
			spriteManager.CleanUp();
			GameObject.Destroy(spriteManager);
			spriteManager = null;
		}
		if (shadowSpriteManager != null && shadowSpriteManager.GetSpritesCount() <= 0 && shadowSpriteManager.GetBillboardSpritesCount() <= 0)
		{
			shadowSpriteManager.CleanUp();
			GameObject.Destroy(shadowSpriteManager);
			shadowSpriteManager = null;
		}
	}
	
	/// <summary>
	/// Sets the shadow animation index - important after all other sprites are loaded (we need each sprite to have it's own copy of animation manager)
	/// </summary>
	public void SetAnimationIndices()
	{
		// This must run after all sprites are loaded, because the shadow manager is shared and
		// indices are looked up by name.
		if (shadowAnimaManager != null)
		{
			// particles use shadow_yellow
			if (type == types.particle)
			{
				shadowAnimationIndex = shadowAnimaManager.GetAnimationIndex("shadow_yellow");
			}
			else
			{
				shadowAnimationIndex = shadowAnimaManager.GetAnimationIndex("shadow");
			}
		}
		
		if (properties != null)
		{
			
			// Each check looks at one probe direction only: up_right for slide and right for
			// throw_ball. An animation missing only in other directions goes unnoticed.
			hasSlideAnimation = !(properties.animationIndex[(int)states.slide, 1] == -1);
			hasThrowBallAnimation = !(properties.animationIndex[(int)states.throw_ball, 2] == -1);
		}
	}
	
	/// <summary>
	/// Resets the snap move vector
	/// </summary>
	public void ResetSnapMoveVector(int direction)
	{
		ResetSnapMoveVector(direction, true);
	}
	
	public void ResetSnapMoveVector(int direction, bool resetBallSnapMoveVector)
	{
		snapMoveVector = MainGame.GetVectorFromDirection(direction);
		if (resetBallSnapMoveVector)
		{
			// A direction of 8 maps to 16 steps by doubling, so 8-way index 3 becomes 16-way index
			// 6.
			ResetSnapMoveBallVector(direction * 2);
			ResetSnapLookVector(direction * 2);
		}
	}

	/// <summary>
	/// Resets the snap move ball vector
	/// </summary>
	public void ResetSnapMoveBallVector(int direction)
	{
		snapMoveBallVector = MainGame.GetVectorFromDirection16(direction);
	}
	
	/// <summary>
	/// Resets the snap look vector (for the direction the player is facing)
	/// </summary>
	public void ResetSnapLookVector(int direction)
	{
		snapLookVector = MainGame.GetVectorFromDirection16(direction);
	}

	#endregion


	#region Update Functions
	
	/// <summary>
	/// set the draw position based on the passed in position
	/// </summary>
	public void UpdateGameObject(float cameraDrawScale)
	{
		if (smGameObject == null || smSprite == null || animaManager == null || properties == null || properties.GetTexture() == null || animaManager.CurAnima == null || animaManager.CurFrame == null || spriteManager == null)
		{
			return;
		}

		//------------------------------
		// update body
		//------------------------------
		bool hasChanges = false;
		bool updateUVs = false;
		// The cache is keyed on animation, frame and final scale, so sizes and UVs are only
		// rewritten when one of them changes.
		if (gameObjectAnimationIndex != animaManager.CurAnima.index || gameObjectFrameIndex != animaManager.CurFrame.index || gameObjectScale != scale * properties.drawScale)
		{
			hasChanges = true;
			updateUVs = true;
			gameObjectAnimationIndex = animaManager.CurAnima.index;
			gameObjectFrameIndex = animaManager.CurFrame.index;
			gameObjectScale = scale * properties.drawScale;
		}
		
		if (colour != smSprite.color)
		{
			smSprite.SetColor(colour);
		}
		// Pivot is null after properties.CleanUp, so this guard keeps a cleaned-up shared
		// properties object from throwing here.
		if (properties.Pivot != null && UpdateGameObject(cameraDrawScale, smGameObject, smSprite, updateUVs, scale * properties.drawScale, properties.Pivot[pivotIndex], animaManager.DrawOffset, height, animaManager.SourceRect, angle, animaManager.FlipH, animaManager.FlipV, sortDepth, properties, renderMe))
		{
			hasChanges = true;
		}
		if (gameObjectAngle != angle)
		{
			gameObjectAngle = angle;
			smGameObject.transform.rotation = Quaternion.Euler(0f, 0f, gameObjectAngle);
			if (hasReflection && reflectionSmGameObject != null)
			{
				reflectionSmGameObject.transform.rotation = Quaternion.Euler(0f, 0f, gameObjectAngle);
			}
		}
		// Only the z of the previous position matters for sorting, but any move counts as a change
		// because Sprite2 moves inside the manager's bounds.
		if ((smGameObject.transform.position - gameObjectPosition).sqrMagnitude != 0f)
		{
			gameObjectPosition = smGameObject.transform.position;
			hasChanges = true;
		}


		//------------------------------
		// update reflection
		//------------------------------
		if (hasReflection && reflectionSmGameObject != null && reflectionSmSprite != null && reflectionAnimaManager != null)
		{
			// match animation manager
			if (reflectionAnimaManager.CurAnimaIndex != animaManager.CurAnimaIndex || reflectionAnimaManager.CurFrameIndex != animaManager.CurFrameIndex)
			{
				hasChanges = true;
				updateUVs = true;
				reflectionAnimaManager.SetAnimation(animaManager.CurAnimaIndex, animaManager.CurFrameIndex);
			}
			
			if (reflectionSmSprite != null && reflectionColour != reflectionSmSprite.color)
			{
				reflectionSmSprite.SetColor(reflectionColour);
			}
			
			// The reflection is drawn at minus half the height and with the vertical flip
			// inverted, so it mirrors the body below the ground line and shrinks toward it as the
			// sprite rises.
			if (reflectionProperties.Pivot != null && UpdateGameObject(cameraDrawScale, reflectionSmGameObject, reflectionSmSprite, updateUVs, scale * reflectionProperties.drawScale, reflectionProperties.Pivot[pivotIndex], reflectionAnimaManager.DrawOffset, -height * .5f, reflectionAnimaManager.SourceRect, angle, reflectionAnimaManager.FlipH, !reflectionAnimaManager.FlipV, reflectionSortDepth, reflectionProperties, renderMe))
			{
				hasChanges = true;
			}
		}
		
		//------------------------------
		// update shadow
		//------------------------------
		if (hasShadow && shadowSmGameObject != null && shadowProperties != null && shadowAnimaManager != null)
		{
			if (shadowSmSprite != null && shadowColour != shadowSmSprite.color)
			{
				shadowSmSprite.SetColor(shadowColour);
			}
			updateUVs = false;
			// The shadow always uses frame 0 of its animation, so only an animation or scale
			// change forces new UVs.
			if (shadowGameObjectAnimationIndex != shadowAnimationIndex || shadowGameObjectFrameIndex != 0 || shadowGameObjectScale != shadowScale * shadowProperties.drawScale)
			{
				hasChanges = true;
				updateUVs = true;
				shadowGameObjectAnimationIndex = shadowAnimationIndex;
				shadowGameObjectFrameIndex = 0;
				shadowGameObjectScale = shadowScale * shadowProperties.drawScale;
			}
			
			// draw with shadow pivot and colour
			if (UpdateGameObject(cameraDrawScale, shadowSmGameObject, shadowSmSprite, updateUVs, shadowScale * shadowProperties.drawScale, properties.ShadowPivot, shadowAnimaManager.GetDrawOffset(shadowAnimationIndex, 0), 0f, shadowAnimaManager.GetSourceRect(shadowAnimationIndex, 0), 0f, false, false, shadowSortDepth, shadowProperties, renderMe))
			{
				hasChanges = true;
			}
			if (shadowGameObjectAngle != 0f)
			{
				shadowGameObjectAngle = 0f;
				shadowSmGameObject.transform.rotation = Quaternion.Euler(0f, 0f, shadowGameObjectAngle);
			}
			if ((shadowSmGameObject.transform.position - shadowGameObjectPosition).sqrMagnitude != 0f)
			{
				shadowGameObjectPosition = shadowSmGameObject.transform.position;
				hasChanges = true;
			}
		}
		
		// moving Sprite2 means we have to move the bounds (as it moves within the spriteManager bounds)
		if (hasChanges)
		{
			// The three managers are refreshed together whenever any layer changed, because layers
			// may share a manager.
			spriteManager.UpdateBounds();
			if (shadowSpriteManager != null)
			{
				shadowSpriteManager.UpdateBounds();
			}
			if (reflectionSpriteManager != null)
			{
				reflectionSpriteManager.UpdateBounds();
			}
		}
	}
	
	private bool UpdateGameObject(float cameraDrawScale, GameObject gameObj, Sprite2 smS, bool updateUVs, float tempScale, Vector2 pivot, Vector2 drawOffset, float useHeight, Rect sourceRect, float rotationAngle, bool flipH, bool flipV, float depthZ, GBSpriteProperties props, bool render)
	{
		Vector2 relativeCenterPos = Vector2.zero;
		Vector2 offsetPos = Vector2.zero;
		
		bool lUpdateUVs = false;
		if (updateUVs)
		{
			lUpdateUVs = true;
			
			// it is upscaled to sprite.sizeXY from uv size
			smS.SetSizeXY(sourceRect.width * tempScale, sourceRect.height * tempScale);
			
			if (flipH && flipV)
			{
				// The two flip flags negate the opposite UV axes from what their names suggest.
				// This is because the no-flip case already stores a negative height to turn the
				// texture's top-down rows upright.
				smS.uvDimensions = new Vector2(-(sourceRect.width / props.GetTexture().width), (sourceRect.height / props.GetTexture().height));
				smS.lowerLeftUV = new Vector2((sourceRect.x / props.GetTexture().width) - smS.uvDimensions.x, (1f - (sourceRect.y / props.GetTexture().height)) - smS.uvDimensions.y);
			}
			else if (flipH)
			{
				smS.uvDimensions = new Vector2(-(sourceRect.width / props.GetTexture().width), -(sourceRect.height / props.GetTexture().height));
				smS.lowerLeftUV = new Vector2((sourceRect.x / props.GetTexture().width) - smS.uvDimensions.x, 1f - (sourceRect.y / props.GetTexture().height));
			}
			else if (flipV)
			{
				smS.uvDimensions = new Vector2(sourceRect.width / props.GetTexture().width, (sourceRect.height / props.GetTexture().height));
				smS.lowerLeftUV = new Vector2(sourceRect.x / props.GetTexture().width, (1f - (sourceRect.y / props.GetTexture().height)) - smS.uvDimensions.y);
			}
			else
			{
				smS.uvDimensions = new Vector2(sourceRect.width / props.GetTexture().width, -(sourceRect.height / props.GetTexture().height));
				smS.lowerLeftUV = new Vector2(sourceRect.x / props.GetTexture().width, 1f - (sourceRect.y / props.GetTexture().height));
			}
		}
		
		if (render == false)
		{
			// A hidden layer is parked far off screen instead of being disabled, so its sprite
			// stays registered with the manager.
			gameObj.transform.position = new Vector3(Screen.width + 10000f, Screen.height + 10000f, depthZ);
		}
		else
		{
			// use the smSprite size from above to draw the sprite
			if (flipH)
			{
				// When flipped, the pivot and offset are mirrored within the frame size. For
				// example, size.x 16, pivot.x 5 gives 11; offset 2 with width 10 gives
				// 16-(2+10-1)=5.
				pivot.x = props.Size.x - pivot.x;
				drawOffset.x = props.Size.x - (drawOffset.x + sourceRect.width - 1f);
			}
			if (flipV)
			{
				pivot.y = props.Size.y - pivot.y;
				drawOffset.y = props.Size.y - (drawOffset.y + sourceRect.height - 1f);
			}
			
			// The rect's left edge is pos scaled by the camera minus the pivot-to-offset distance
			// scaled by tempScale. For example, pos.x 100, camera 2, pivot 8, offset 3, scale 2
			// gives 200-10=190.
			Rect useSourceRect = new Rect(relativeCenterPos.x - (pivot.x - drawOffset.x) * tempScale + (pos.x - offsetPos.x) * cameraDrawScale, relativeCenterPos.y - (pivot.y - drawOffset.y) * tempScale + ((pos.y - useHeight) - offsetPos.y) * cameraDrawScale, sourceRect.width * tempScale, sourceRect.height * tempScale);
			
			if (rotationAngle != 0f)
			{
				offsetPos = new Vector2(relativeCenterPos.x + (pos.x - offsetPos.x) * cameraDrawScale, relativeCenterPos.y + ((pos.y - useHeight) - offsetPos.y) * cameraDrawScale);
				
				// The centre is rotated about the sprite's pos point, not about its own centre, so
				// the pivot stays put while the transform rotation turns the quad.
				Vector2 distance = new Vector2(useSourceRect.x + (useSourceRect.width * .5f) - offsetPos.x, useSourceRect.y + (useSourceRect.height * .5f) - offsetPos.y);
				Vector2 rotateDistance = GBUtils.RotateVector(distance, rotationAngle);
				
				gameObj.transform.position = new Vector3(offsetPos.x + rotateDistance.x, offsetPos.y + rotateDistance.y, depthZ);
			}
			else
			{
				gameObj.transform.position = new Vector3(useSourceRect.x + (useSourceRect.width * .5f), useSourceRect.y + (useSourceRect.height * .5f), depthZ);
			}
		}
		
		// Returns true only when the UVs or size were rewritten; a position change alone is
		// reported by the caller's own transform check.
		return lUpdateUVs;
	}
	
	/// <summary>
	/// Hides the object
	/// </summary>
	public void Hide()
	{
		pos.x = Screen.width + 10000f;
		pos.y = Screen.height + 10000f;
	}
	
	/// <summary>
	/// Gets the Bounds pp for human
	/// </summary>
	public Bounds GetBoundsPpHuman()
	{
		// Bounds are built with pitch y as z and height as y. The box sits on top of the current
		// height, with its centre raised by half its own height.
		return new Bounds(new Vector3(pos.x, boundsPpHuman.extents.y + height, pos.y), boundsPpHuman.size);
	}
	
	/// <summary>
	/// Gets the Bounds pp for ai
	/// </summary>
	public Bounds GetBoundsPpAi()
	{
		return new Bounds(new Vector3(pos.x, boundsPpAi.extents.y + height, pos.y), boundsPpAi.size);
	}
	
	/// <summary>
	/// Gets the Bounds bp for human
	/// </summary>
	public Bounds GetBoundsBpHuman()
	{
		return new Bounds(new Vector3(pos.x, boundsBpHuman.extents.y + height, pos.y), boundsBpHuman.size);
	}
	
	/// <summary>
	/// Gets the Bounds bp for ai
	/// </summary>
	public Bounds GetBoundsBpAi()
	{
		return new Bounds(new Vector3(pos.x, boundsBpAi.extents.y + height, pos.y), boundsBpAi.size);
	}

	/// <summary>
	/// Gets the Bounds bp for the proper team - depending on isHumanControlled
	/// </summary>
	public Bounds GetBoundsBp()
	{
		if (team.isHumanControlled)
		{
			return GetBoundsBpHuman();
		}
		else
		{
			return GetBoundsBpAi();
		}
	}
	
	/// <summary>
	/// Sets the Bounds pp for human property
	/// </summary>
	public void SetBoundsPpHuman(Bounds newBounds)
	{
		boundsPpHuman = newBounds;
	}
	
	/// <summary>
	/// Sets the Bounds pp for ai property
	/// </summary>
	public void SetBoundsPpAi(Bounds newBounds)
	{
		boundsPpAi = newBounds;
	}
	
	/// <summary>
	/// Sets the Bounds bp for human property
	/// </summary>
	public void SetBoundsBpHuman(Bounds newBounds)
	{
		boundsBpHuman = newBounds;
	}
	
	/// <summary>
	/// Sets the Bounds bp for ai property
	/// </summary>
	public void SetBoundsBpAi(Bounds newBounds)
	{
		boundsBpAi = newBounds;
	}
	
	/// <summary>
	/// tell us whether we can change states from current to other
	/// </summary>
	public bool CanChangeState(states newState)
	{
		// Invalid (-1) or out-of-range states always refuse a change instead of indexing outside
		// the table.
		if ((int)state >= 0 && (int)state < changeStateLength[0])
		{
			if ((int)newState >= 0 && (int)newState < changeStateLength[1])
			{
				return changeState[(int)state, (int)newState];
			}
		}
		return false;
	}
	
	/// <summary>
	/// whether this human can move gameobject
	/// </summary>
	public bool CanHumanMove()
	{
		if ((int)state >= 0 && (int)state < changeStateLength[0])
		{
			return canHumanMove[(int)state];
		}
		return false;
	}

	#endregion


	#region Direction Class Functions

	/// <summary>
	/// adds the value to the curent direction index
	/// </summary>
	public void AddDirection(int add, bool wrap = true)
	{
		int tempDirection = direction + add;

		// "wrap" the direction if we have to
		if (wrap)
		{
			// Wrapping only handles a one-step overflow: direction 7 plus 1 becomes 0, but 7 plus
			// 3 becomes 0 as well.
			if (tempDirection < 0)
			{
				tempDirection = 7;
			}
			else if (tempDirection > 7)
			{
				tempDirection = 0;
			}
		}
		Direction = tempDirection;
	}

	#endregion


	#region Animation Class Functions

	/// <summary>
	/// Sets the state and then calls switchAnimation to match
	/// </summary>
	public void SetState(states newState, Vector2? vec = null)
	{
		// Re-entering the same state skips all side effects but still re-selects the animation
		// below.
		if (state != newState)
		{
			if (state == states.slide)
			{
				// Leaving a slide sets a full slide cooldown and leaving a fall sets half of it.
				// These exit rules run before state changes, so they see the old state.
				delaySlidingTime = team.aiSlideIntervals;
				ballerSlideTarget = null;
				slideTarget = null;
				slideSpinTime = 0f;
				isSpinning = false;
				slideSpinDistance = 0f;
			}
			else if (state == states.fall)
			{
				delaySlidingTime = team.aiSlideIntervals * .5f;
				ballerSlideTarget = null;
				slideTarget = null;
				painDelay = 0f;
			}
			else if (state == states.dive)
			{
				delayDiveTime = .2f;
				divingAtBaller = false;
			}
			
			state = newState;
			
			if (newState == states.idle || newState == states.hold)
			{
				// Idle and hold stop movement but keep any mark, so a marker resumes after idling.
				StopMoving(true, true, false);
				if (newState == states.hold)
				{
					delayThrowBallTime = UnityEngine.Random.Range(.6f, .7f);
					delayWaitForOtherTeamToRunBackTime = 3f;
					
					// set direction to wherever we're supposed to be throwing - we're going to the otherTeam goal
					if (team.playDirection > 0f)
					{
						// A holder faces right (2) when playing toward positive x and left (6)
						// otherwise, so the throw points toward the other team's goal.
						direction = 2;
					}
					else
					{
						direction = 6;
					}
					
					// message in UI that this player is the throw player
					if (mainGame != null)
					{
						mainGame.MakeTheHoldPlayerTheControlPlayer(this);
					}
				}
			}
			else
			{
				if (newState == states.slide || newState == states.dive)
				{
					if (newState == states.dive)
					{
						cannotTouchBallTimer = 0f;	// if someone slides into us while we are diving we can touch the ball still
						
						if (vec != null)
						{
							direction = MainGame.GetDirectionFromVector(vec.Value);
						}
						
						// 1st calculate the range
						float interceptChance = this == mainGame.ControlPlayer ? MainGame.humanChanceInterceptDive : team.chanceInterceptDive;
						if (mainGame != null && mainGame.Field != null && mainGame.Ball != null)
						{
							Vector2 vecDistance = mainGame.Ball.startPos - pos;
							float distance = vecDistance.magnitude;
			
							float actualRange_a = mainGame.Field.ZoneSize.x * 2f;
							float actualRange_b = mainGame.Field.ZoneSize.x * 4f;
							
							// Intercept chance rises with the distance from the ball's start.
							// Under 2 zones it stays at the base chance; between 2 and 4 zones it
							// ramps to halfway toward 1; beyond 4 zones it ramps to 1 at 8 zones.
							// For example, base 0.4 gives 0.4 to 0.7, then 0.7 to 1.
							if (distance > actualRange_b)
							{
								distance -= actualRange_b;
								interceptChance = GBUtils.Lerp(distance, 0f, 8f * mainGame.Field.ZoneSize.x - actualRange_b, team.chanceInterceptDive + (1f - team.chanceInterceptDive) * .5f, 1f);
							}
							else if (distance > actualRange_a)
							{
								distance -= actualRange_a;
								interceptChance = GBUtils.Lerp(distance, 0f, actualRange_b - actualRange_a, team.chanceInterceptDive, team.chanceInterceptDive + (1f - team.chanceInterceptDive) * .5f);
							}
						}
						
						// The dive's outcome is rolled once at the start and stored on the team,
						// not on the sprite.
						team.interceptDive = UnityEngine.Random.Range(0f, 1f) < interceptChance;
						
						// ok let's go for it!
						StopMoving(true, true, true);
					}
					else if (newState == states.slide)
					{
						slideSpinTime = 0f;
						isSpinning = false;
						slideSpinDistance = 0f;
						if (mainGame != null)
						{
							if (mainGame.Field.slideSpinChance > 0f && UnityEngine.Random.Range(0f, 1f) < mainGame.Field.slideSpinChance)
							{
                                // The empty branch is deliberate: for a human team with the flag
                                // set, slideSpinDistance stays at the zero set just above.
                                if (team.isHumanControlled && isfull) { }
                                else
                                {
                                    slideSpinDistance = UnityEngine.Random.Range(20f, 50f);
                                }
                            }
							if (mainGame.ParticleManager != null)
							{
								float particleAngle = 0f;
								if (vec != null)
								{
									particleAngle = MainGame.GetSlideParticleAngle(vec.Value);
								}
								mainGame.ParticleManager.SpawnParticle(GBParticleManager.particleTypes.slide, true, Vector2.zero, 0f, particleAngle, .2f, 1f, 1f, vec != null ? MainGame.GetDirectionFromVector(vec.Value) : -1, this, states.slide, true, true, .3f, .3f, Color.white);
							}
							mainGame.PlaySfx(mainGame.SfxSlide01);
						}
						
						// ok let's go for it!
						StopMoving(true, false, false);
					}
					
					// set new movement
					if (vec != null)
					{
						StartMoving(vec.Value);
					}
					
					// add a little delay before changing direction for a bit
					delaySlideChangeDirection = .1f;
					
				}
				else if (newState == states.throw_in)
				{
					// A throw-in faces up (0) from the positive-y touchline and down (4) from the
					// other side.
					if (pos.y > 0f)
					{
						direction = 0;
					}
					else
					{
						direction = 4;
					}
				}
				else if (newState == states.bicycle)
				{
					bicycleKickFrame = 0;
					
					// bicycle as in bicycle motion, so let's stop moving
					StopMoving(true, true, true);
				}
				else if (newState == states.fall)
				{
					// A grounded player is popped up by 200 when falling; a player already
					// airborne keeps its current arc.
					if (height <= 0f)
					{
						Jump(200f);
					}
					painDelay = 0f;
					ClearTargets(true, true, true);
					moveDistance = 0f;
				}
				else if (newState == states.kick)
				{
					StopMoving(true, true, true);
				}
			}
		}
		SwitchAnimation(false);
	}
	
	/// <summary>
	/// switch the animations now that we're in the current state
	/// </summary>
	public void SwitchAnimation(bool changingDirection)
	{
		if (type != types.defence && type != types.forward && type != types.goalkeeper && type != types.ball)
		{
			return;
		}
		
		int checkState = (int)state;
		// The `<=` lets checkState equal maxStates, which is one past the last row. Only valid
		// states reach the array here when state is set through SetState.
		if (properties != null && properties.animationIndex != null && animaManager != null && checkState >= 0 && checkState <= (int)states.maxStates && direction >= 0 && direction < 8)
		{
			int curFrameIndex = -1;
			float frameTime = animaManager.FrameTime;
			if (animaManager.CurFrame != null)
			{
				curFrameIndex = animaManager.CurFrame.index;
			}
			
			// switch the animation
			if (animaManager.SetAnimation(properties.animationIndex[checkState, direction]))
			{
				// match the same frame as before when only the direction changes
				if (changingDirection && curFrameIndex != -1 && animaManager.CurAnima != null && animaManager.CurAnima.frames != null && animaManager.CurAnima.frames.Count > curFrameIndex)
				{
					animaManager.SetFrame(curFrameIndex);
					if (state == states.run)
					{
						animaManager.FrameTime = frameTime;
					}
				}
			}
		}
	}
	
	#endregion

	#region Gameobject Manipulation Class Functions

	/// <summary>
	/// jump, can be only single jump or for when player stomps on the ground (add another jump if stomps on the ground)
	/// </summary>
	public void Jump(float jumpForce)
	{
		Jump(jumpForce, 1000f, 0f);
	}
	
	public void Jump(float jumpForce, float maxJumpHeight, float delayGravityAffect)
	{
		bounceForce = jumpForce;
		// A new jump only raises the upward speed; a weaker jump while already rising keeps the
		// stronger one, but bounceForce and maxHeight are always overwritten.
		if (moveHeight < jumpForce)
		{
			// remember to add the gravity here too
			moveHeight = jumpForce;
			gravityTime = delayGravityAffect;
		}
		maxHeight = maxJumpHeight;
	}
	
	/// <summary>
	/// clear the height using this instead of just setting it to zero
	/// </summary>
	public void ClearHeight()
	{
		height = 0f;
		moveHeight = 0f;
		gravityTime = 0f;
		maxHeight = 0f;
	}
	
	/// <summary>
	/// Clears the target position and/or target sprite and/or mark player
	/// </summary>
	public void ClearTargets(bool clearTargetPos, bool clearTargetSprite, bool clearMarkPlayer)
	{
		if (clearTargetPos)
		{
			SetTargetPosition(false, Vector2.zero, 0f, 0f);
		}
		if (clearTargetSprite)
		{
			SetTargetSprite(null, 0f, 0f);
		}
		if (clearMarkPlayer)
		{
			MarkPlayer(null, -1f, -1f);
		}
	}
	
	/// <summary>
	/// returns whether this gameobject is moving
	/// </summary>
	public bool IsMoving()
	{
		return moveVector.sqrMagnitude > 0f;
	}
	
	/// <summary>
	/// start move the gameObject with the given vector (used after set state, direction or position)
	/// </summary>
	public void StartMoving(Vector2 vec)
	{
		moveVector = vec.normalized;
		moveDistance = 0f;
		speed = 0f;
	}
	
	/// <summary>
	/// used for removing (aka: falling over when player kicked) or when team has lost glue ability
	/// </summary>
	public void StopMoving(bool clearTargetPos, bool clearTargetSprite, bool clearMarkPlayer)
	{
		// Slides and dives keep their momentum; only the targets and AI run flags are cleared
		// during them.
		if (state != states.slide && state != states.dive)
		{
			moveVector = Vector2.zero;
			speed = 0f;
			moveDistance = 0f;
		}
		if (clearTargetPos || clearTargetSprite || clearMarkPlayer)
		{
			ClearTargets(clearTargetPos, clearTargetSprite, clearMarkPlayer);
		}
		if (clearTargetPos)
		{
			sideStepTime = 0f;
		}
		
		aiTooCloseToBallerTimer = 0f;
		aiRunForwardTimer = 0f;
		aiRunBackwardTimer = 0f;
		aiRunningToGoalkeeperArea = false;
		aiRunningToOpenSpotFromPredator = false;
		aiRunningStraightBackwards = false;
		aiRunningStraightForwards = false;
	}
	
	/// <summary>
	/// Sets the target position and radius property
	/// </summary>
	public void SetTargetPosition(bool enabled, Vector2 newTargetPos, float radiusMin, float radiusMax)
	{
		if (enabled)
		{
			gotoTargetPos = true;
			targetPos = newTargetPos;
			// moveVector is aimed at the target immediately and the starting distance is stored
			// for progress checks; a target at pos leaves a zero vector.
			moveVector = targetPos - pos;
			prevTargetPosDistance = moveVector.magnitude;
			moveVector.Normalize();
			targetPosRadius = UnityEngine.Random.Range(radiusMin, radiusMax);
		}
		else
		{
			gotoTargetPos = false;
		}
		targetPosUpdateDirectionTime = 0f;
	}
	
	/// <summary>
	/// Sets the target sprite and target radius squared - sprite must not be null to use targetRadiusSquared
	/// </summary>
	public void SetTargetSprite(GBSprite newTarget, float radiusMin, float radiusMax)
	{
		if (newTarget != null)
		{
			targetSprite = newTarget;
			moveVector = targetSprite.pos - pos;
			prevTargetSpriteDistance = moveVector.magnitude;
			moveVector.Normalize();
			// closest distance to actually reach our target sprite, do a distance check to it
			targetSpriteRadiusSquared = UnityEngine.Random.Range(radiusMin, radiusMax);
			// further distance that we're allowed to be from our target sprite - we need to update for every x seconds we are over this distance away
			targetSpriteRadiusSquaredMax = targetSpriteRadiusSquared + (radiusMax - radiusMin) / 3f;
			// square the numbers so we're using sqrMagnitude
			targetSpriteRadiusSquared *= targetSpriteRadiusSquared;
			targetSpriteRadiusSquaredMax *= targetSpriteRadiusSquaredMax;
			targetSpriteUpdateDirectionTime = 0f;
		}
		else
		{
			// Dropping the target also gives up this sprite's claim as the team's ball predator.
			if (team != null && this == team.ballPredator)
			{
				team.ballPredator = null;
			}
			targetSprite = null;
		}
	}
	
	/// <summary>
	/// Sets the mark player
	/// </summary>
	public void MarkPlayer(GBSprite playerToMark, float distanceMin = -1f, float distanceMax = -1f)
	{
		// The old link is broken on both sides first, so each sprite marks at most one player and
		// is marked by at most one.
		if (markPlayer != null && markPlayer.markedByPlayer == this)
		{
			markPlayer.markedByPlayer = null;
		}
		if (markedByPlayer != null && markedByPlayer.markPlayer == this)
		{
			// This recursive call clears the marker's own target and releases it, so it stops
			// following this sprite.
			markedByPlayer.MarkPlayer(null, -1f, -1f);
		}
		markPlayer = null;
		markedByPlayer = null;

		SetTargetSprite(null, 0f, 0f);

		markPlayer = playerToMark;
		if (playerToMark != null)
		{
			// Marking overwrites the target's markedByPlayer without releasing its previous
			// marker, which keeps its own markPlayer link.
			playerToMark.markedByPlayer = this;

			// defaults
			if (distanceMin < 0f)
			{
				distanceMin = team.markDistanceMin;
			}
			if (distanceMax < 0f)
			{
				distanceMax = team.markDistanceMax;
			}

			SetTargetSprite(playerToMark, distanceMin, distanceMax);
		}
		else
		{
			// Clearing the mark also gives up this sprite's claim as the team's baller predator.
			if (team != null && this == team.ballerPredator)
			{
				team.ballerPredator = null;
			}
		}
	}
	
	/// <summary>
	/// returns distance to given sprite (in case this class pos is changed, so there is no rounding differences)
	/// </summary>
	public float DistanceToSprite(GBSprite sprite)
	{
		if (sprite == null)
		{
			return float.MaxValue;
		}
		return (sprite.pos - pos).magnitude;
	}
	
	/// <summary>
	/// returns distance to given sprite (in case this class pos is changed, so there is no rounding differences)
	/// </summary>
	public float DistanceToSpriteSquared(GBSprite sprite)
	{
		if (sprite == null)
		{
			return float.MaxValue;
		}
		return (sprite.pos - pos).sqrMagnitude;
	}
	
	// this does not actually turn the player towards the ball, but rather changes the direction of the player to have the player directly face the ball
	public void TurnTowardsSprite(GBSprite newTarget, bool immediate = false)
	{
		// The immediate flag is ignored; a null target throws.
		Vector2 degrees = newTarget.pos - pos;
		Direction = MainGame.GetDirectionFromVector(degrees);
	}
	
	#endregion
}
