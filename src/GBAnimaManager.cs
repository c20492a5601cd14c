/*
 * Plays sprite animations whose frames are rectangles cut from one texture atlas. The first
 * constructor reads two XML files: LoadFrameData builds a list of frame rectangles and offsets,
 * then LoadAnimation builds named animations whose frames point into that list by id. An instance
 * can instead share another instance's frame and animation lists and texture, so each copy keeps
 * its own playback state over the same data. Callers pick an animation and frame with SetAnimation
 * or SetFrame, call Play, and then call Update every tick to step through frames. The Cur*
 * properties and Get* methods then report what to draw.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class GBAnimaManager
{
	/// <summary>
	/// Used for any loaded frame whose XML has no duration attribute.
	/// </summary>
	private const float defaultFrameDuration = 0.2f;

	/// <summary>
	/// Frame geometry from the frame-data XML; one instance can be referenced by frames in many
	/// animations.
	/// </summary>
	public class GBAnimaFrameData
	{
		public string id;
		public Rect sourceRect;
		public Vector2 drawOffset;
		public Vector2 originalSize;
	}

	public class GBAnimaFrame
	{
		/// <summary>
		/// Null when the frame's id matched no entry in the frame-data list, or the id was missing.
		/// </summary>
		public GBAnimaManager.GBAnimaFrameData frameData;
		public bool flipH;
		public bool flipV;
		/// <summary>
		/// Equals the frame's position in its animation's frames list, which SetFrame and Update
		/// rely on when they step by index.
		/// </summary>
		public int index;
		/// <summary>
		/// Seconds shown during playback when Play was given a negative frame duration.
		/// </summary>
		public float duration;
		public float scale;
	}

	public class GBAnima
	{
		public string name;
		/// <summary>
		/// Holds GBAnimaFrame objects; frame ids and animation names are stored lowercased so
		/// lookups ignore case.
		/// </summary>
		public ArrayList frames;
		/// <summary>
		/// Position of this animation in the manager's animas list.
		/// </summary>
		public int index;
	}

	private ArrayList frameData;
	private ArrayList animas;
	private Texture texture;
	/// <summary>
	/// Only stored and returned by OriginalSharedData; nothing here reads it.
	/// </summary>
	private GBAnimaManager originalSharedData;

	private GBAnimaManager.GBAnima curAnima;
	private GBAnimaManager.GBAnimaFrame curFrame;
	/// <summary>
	/// Seconds since the current animation was selected; Update adds to it even when not playing.
	/// </summary>
	private float animaTime;
	/// <summary>
	/// Seconds on the current frame; every successful SetFrame sets it back to zero.
	/// </summary>
	private float frameTime;
	
	private bool isPlaying;
	/// <summary>
	/// A negative value makes Update use each frame's own duration instead of this fixed one.
	/// </summary>
	private float playFrameDuration;
	/// <summary>
	/// Frame to jump back to after the last frame; -1 or any out-of-range value makes playback stop
	/// on the last frame.
	/// </summary>
	private int playLoopToFrame;


	//========================================================
	// LOAD ANIMATION
	//========================================================
	public GBAnimaManager( string animaXmlFileName, string frameDataXmlFileName, string textureFileName )
	{
		// Init runs first so that every field starts from a known state before loading.
		Init(); 
		texture = GBUtils.LoadTexture( textureFileName ); 
		// If loading fails, animas stays null, the SetAnimation below returns false and the Cur*
		// properties return their defaults.
		LoadAnimation( animaXmlFileName, frameDataXmlFileName );
		this.SetAnimation( 0, 0 );
	}

	//========================================================
	// SHARED DATA
	//========================================================
	public GBAnimaManager( GBAnimaManager sharedData )
	{
		Init(); 
		// The lists are shared by reference, so an animation added with CreateImage9x9 on either
		// instance is visible to both.
		this.frameData = sharedData.frameData;
		this.animas = sharedData.animas;
		// The texture is copied once here, so a later SetTexture on the source instance does not
		// reach this one.
		this.texture = sharedData.GetTexture();
		this.originalSharedData = sharedData;
		
		this.SetAnimation( 0, 0 );
	}

	public GBAnimaManager OriginalSharedData
	{
		get { return originalSharedData; }
	}
	
	public GBAnimaManager.GBAnima CurAnima
	{
		get { return curAnima; }
	}
	
	public GBAnimaManager.GBAnimaFrame CurFrame
	{
		get { return curFrame; }
	}

	public int CurAnimaIndex
	{
		get 
		{
			if( curAnima != null )
				return curAnima.index;

			return -1;
		}
	}
	
	public int CurFrameIndex
	{
		get 
		{
			if( curFrame != null )
				return curFrame.index;

			return -1;
		}
	}

	/// <summary>
	/// Returns -1 when no frame is current, so callers can tell that case from a real duration.
	/// </summary>
	public float CurFrameDurarion
	{
		get
		{
			if( curFrame != null )
				return curFrame.duration;

			return -1f;
		}
	}

	public float CurFrameScale
	{
		get
		{
			if( curFrame != null )
				return curFrame.scale;

			return -1f;
		}
	}

	public int CurAnimaFrameCount
	{
		get
		{
			if( curAnima != null )
				return curAnima.frames.Count;

			return -1;
		}
	}

	public Rect SourceRect
	{
		get 
		{
			Rect rect = new Rect();
			if( curFrame != null && curFrame.frameData != null )
				rect = curFrame.frameData.sourceRect;

			return rect; 
		}
	}

	public Vector2 DrawOffset
	{
		get 
		{
			Vector2 offset = Vector2.zero;
			if( curFrame != null && curFrame.frameData != null )
				offset = curFrame.frameData.drawOffset;

			return offset; 
		}
	}

	public Vector2 OriginalSize
	{
		get 
		{
			Vector2 size = Vector2.zero;
			if( curFrame != null && curFrame.frameData != null )
				size = curFrame.frameData.originalSize;

			return size; 
		}
	}

	public Vector2 CentrePivot
	{
		get 
		{
			// Half the frame's untrimmed size; for example an originalSize of 64x32 gives a pivot
			// of (32,16).
			Vector2 pivot = Vector2.zero;
			if( curFrame != null && curFrame.frameData != null )
				pivot = new Vector2( curFrame.frameData.originalSize.x / 2f, curFrame.frameData.originalSize.y / 2f );

			return pivot; 
		}
	}

	public bool FlipH
	{
		get 
		{
			bool flipH = false;
			if( curFrame != null )
				flipH = curFrame.flipH;
			
			return flipH; 
		}
	}

	public bool FlipV
	{
		get 
		{
			bool flipV = false;
			if( curFrame != null )
				flipV = curFrame.flipV;
			
			return flipV; 
		}
	}

	public float AnimaTime
	{
		get { return animaTime; }
		set { animaTime = value; }
	}

	public float FrameTime
	{
		get { return frameTime; }
		set { frameTime = value; }
	}

	
	public Texture GetTexture()
	{
		return texture;
	}

	/// <summary>
	/// Changes only this instance's texture reference; shared-data instances keep the texture they
	/// copied when they were built.
	/// </summary>
	public void SetTexture( Texture newTexture )
	{
		texture = newTexture;
	}

	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	//========================================================
	// INIT
	//========================================================
	private void Init()
	{
		this.animas = null;
		this.frameData = null;
		this.texture = null;
		this.curAnima = null;
		this.curFrame = null;
		this.animaTime = 0;
		this.frameTime = 0;
		this.originalSharedData = null;
		this.isPlaying = false;
		this.playFrameDuration = 0f;
		this.playLoopToFrame = -1;
	}

	/// <summary>
	/// After this call animas is null, so every SetAnimation and Get* call returns its failure
	/// value until new data is loaded.
	/// </summary>
	public void CleanUp()
	{
		this.Init();
	}

	//========================================================
	// LOAD ANIMATION
	//========================================================
	private bool LoadAnimation( string animaXmlFileName, string frameDataXmlFileName )
	{
		// Animations are matched to frames by id, so the frame data must be loaded first; with no
		// frames, no animations are read.
		frameData = LoadFrameData( frameDataXmlFileName );
		if( frameData != null && frameData.Count > 0 )
		{
			TextAsset xmlFile = GBUtils.LoadTextFile( animaXmlFileName );
			if( xmlFile != null )
			{
				XmlDocument doc = new XmlDocument(); 
				if( doc != null )
				{
					doc.LoadXml( xmlFile.text );
					
					if( doc.FirstChild != null )
					{
						// The second top-level node is taken as the root, so the document must
						// have one node, such as an XML declaration, before its root element.
						XmlNode nodeTexAtlasList = doc.FirstChild.NextSibling;
						if( nodeTexAtlasList != null && nodeTexAtlasList.HasChildNodes )
						{
							this.animas = new ArrayList();
							
							// The loop starts at the first child element named animation and then
							// walks every later sibling, treating each as an animation whatever
							// its name.
							for( XmlNode nodeAnim = nodeTexAtlasList["animation"]; nodeAnim != null; nodeAnim = nodeAnim.NextSibling )
							{
								XmlNode nodeFrame;
								
								XmlAttribute xmlAtt;
								int i, j;
								string id;
								
								GBAnimaManager.GBAnima gbAnim = new GBAnimaManager.GBAnima();
								
								// ANIMA->NAME
								if( gbAnim != null )
								{
									gbAnim.frames = new ArrayList();
									
									// A node without attributes or children is still added below,
									// with an empty frames list and a null name.
									if( gbAnim.frames != null &&  nodeAnim.Attributes != null && nodeAnim.HasChildNodes )
									{
										xmlAtt = nodeAnim.Attributes["name"];
										gbAnim.name = ( xmlAtt != null ) ? xmlAtt.Value.ToLower() : string.Empty;
							
										// READ FRAME ANIMATION
										for( i = 0; i < nodeAnim.ChildNodes.Count; i++ )
										{
											nodeFrame = nodeAnim.ChildNodes[i]; 
											
											// ANIMA->FRAME[i]
											GBAnimaManager.GBAnimaFrame gbAnimFrame = new GBAnimaManager.GBAnimaFrame();
											// Child nodes without attributes, such as comments,
											// are skipped and take no index.
											if( gbAnimFrame != null &&  nodeFrame.Attributes != null )
											{
												// ANIMA->FRAME[i]->ID
												xmlAtt = nodeFrame.Attributes["id"];
												if( xmlAtt != null )
												{
													// The first frame-data entry with this id wins; if
													// none matches, the frame is still added with null
													// frameData and reports an empty rectangle.
													id = xmlAtt.Value.ToLower();
													for( j = 0; j < frameData.Count; j++ )
													{
														if( ((GBAnimaManager.GBAnimaFrameData)frameData[j]).id == id )
														{
															gbAnimFrame.frameData = ((GBAnimaManager.GBAnimaFrameData)frameData[j]);
															break;
														}
													}
												}
												
												// ANIMA->FRAME[i]->FLIPH
												xmlAtt = nodeFrame.Attributes["flipH"];
												// bool.Parse accepts true or false in any case; any
												// other text throws, and the exception leaves the
												// constructor.
												gbAnimFrame.flipH = ( xmlAtt != null ) ? bool.Parse( xmlAtt.Value ) : false;

												// ANIMA->FRAME[i]->FLIPV
												xmlAtt = nodeFrame.Attributes["flipV"];
												gbAnimFrame.flipV = ( xmlAtt != null ) ? bool.Parse( xmlAtt.Value ) : false;

												// ANIMA->FRAME[i]->DURATION
												xmlAtt = nodeFrame.Attributes["duration"];
												// InvariantCulture makes a value like 0.15 parse the
												// same whatever the device's locale uses as its
												// decimal separator.
												gbAnimFrame.duration = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : GBAnimaManager.defaultFrameDuration;

												// ANIMA->FRAME[i]->SCALE
												xmlAtt = nodeFrame.Attributes["scale"];
												// A missing scale means 1, that is, drawn at its
												// stored size.
												gbAnimFrame.scale = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 1f;
												
												// ANIMA->FRAME[i]->INDEX
												gbAnimFrame.index = gbAnim.frames.Count;

												// ANIMA->ADD->FRAME[i]										
												gbAnim.frames.Add( gbAnimFrame );
											}
										}
									}
									
									// ANIMA->INDEX
									gbAnim.index = animas.Count;

									// ADD->ANIMATION
									animas.Add( gbAnim );
								}
							}
							// True as soon as the root has children, even if no animation element
							// was found.
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}
	
	//========================================================
	// LOAD FRAME DATA
	//========================================================
	private ArrayList LoadFrameData( string frameDataXmlFileName )
	{
		// Returns null when the file or its root cannot be read, and an empty list when the root
		// has no frames that qualify.
		TextAsset xmlFile = GBUtils.LoadTextFile( frameDataXmlFileName );
		if( xmlFile != null )
		{
			XmlDocument doc = new XmlDocument(); 
			if( doc != null )
			{
				doc.LoadXml( xmlFile.text );
				
				if( doc.FirstChild != null )
				{
					// Same layout rule as in LoadAnimation: the root is the second top-level node.
					XmlNode nodeTexAtlasList = doc.FirstChild.NextSibling;
					if( nodeTexAtlasList != null && nodeTexAtlasList.HasChildNodes )
					{
						XmlNode nodeFrame;
						XmlNode nodeSubTexture;
						XmlNode nodePoint;
						XmlNode nodeSize;
						
						XmlAttribute xmlAtt;
						int i;
						
						ArrayList fd = new ArrayList();
						
						// Each child of the root that has at least two children is read as one
						// frame.
						for( i = 0; i < nodeTexAtlasList.ChildNodes.Count; i++ )
						{
							nodeFrame = nodeTexAtlasList.ChildNodes[i]; 
							
							if( nodeFrame.HasChildNodes && nodeFrame.ChildNodes.Count >= 2 )
							{
								// The children are read by position, not by name: child 0 gives
								// the source rectangle and child 1 the draw offset.
								nodeSubTexture = nodeFrame.ChildNodes[0];
								nodePoint = nodeFrame.ChildNodes[1];
								// Child 3 gives the untrimmed size; XmlNodeList returns null for
								// an index past its end, which selects the fallback below.
								nodeSize = nodeFrame.ChildNodes[3];
								
								GBAnimaManager.GBAnimaFrameData frame = new GBAnimaManager.GBAnimaFrameData();
								// Any missing attribute below defaults to 0.
								if( frame != null && nodeFrame.Attributes != null && nodeSubTexture.Attributes != null && nodePoint.Attributes != null )
								{
									// FRAME->ID
									xmlAtt = nodeFrame.Attributes["id"];
									// Ids are lowercased here and in every lookup, so Walk1 in one
									// file matches walk1 in another.
									frame.id = ( xmlAtt != null ) ? xmlAtt.Value.ToLower() : string.Empty;

									// FRAME->SOURCERECT->X
									xmlAtt = nodeSubTexture.Attributes["x"];
									frame.sourceRect.x = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;

									// FRAME->SOURCERECT->Y
									xmlAtt = nodeSubTexture.Attributes["y"];
									frame.sourceRect.y = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;

									// FRAME->SOURCERECT->WIDTH
									xmlAtt = nodeSubTexture.Attributes["width"];
									frame.sourceRect.width = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;

									// FRAME->SOURCERECT->HEIGHT
									xmlAtt = nodeSubTexture.Attributes["height"];
									frame.sourceRect.height = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;
									
									// FRAME->DRAWOFFSET->X
									xmlAtt = nodePoint.Attributes["x"];
									frame.drawOffset.x =  ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;

									// FRAME->DRAWOFFSET->Y
									xmlAtt = nodePoint.Attributes["y"];
									frame.drawOffset.y = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;

									// FRAME->SIZE->WIDTH & HEIGHT
									if( nodeSize != null )
									{
										xmlAtt = nodeSize.Attributes["width"];
										frame.originalSize.x = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;

										xmlAtt = nodeSize.Attributes["height"];
										frame.originalSize.y = ( xmlAtt != null ) ? float.Parse( xmlAtt.Value, System.Globalization.CultureInfo.InvariantCulture ) : 0f;
									}
									else
									{
										// Without a size node, the untrimmed size is taken to
										// equal the source rectangle, e.g. a 40x50 rectangle gives
										// originalSize (40,50).
										frame.originalSize = new Vector2( frame.sourceRect.width, frame.sourceRect.height );
									}
									
									// List order is file order; ids are not checked for
									// duplicates, and lookups use the first match.
									fd.Add( frame );
								}
							}
						}
						// Returned even when empty; LoadAnimation then treats a zero count as
						// failure.
						return fd;
					}
				}
			}
		}
		
		return null;
	}

	//========================================================
	// CREATE NEW ANIMATION - 9x9
	//========================================================
	public string CreateImage9x9( string fromAnimation, string fromFrame )
	{
		// Requires loaded animations, since the new animation is appended to the same list.
		if( string.IsNullOrEmpty( fromAnimation ) == true || string.IsNullOrEmpty( fromFrame ) == true || this.animas == null )
			return null;
		
		// Name matching is case-insensitive because GetFrame lowercases both names.
		GBAnimaFrame frame = this.GetFrame( fromAnimation, fromFrame );
		if( frame == null || frame.frameData == null )
			return null;
		
		GBAnima gbAnim = new GBAnima();
		if( gbAnim != null )
		{
			int column, line;
			
			// For animation Button and frame Idle the new name is button_idle_9x9; this returned
			// name can be passed to SetAnimation.
			gbAnim.name = fromAnimation + "_" + fromFrame + "_9x9";
			gbAnim.name = gbAnim.name.ToLower();
			
			gbAnim.frames = new ArrayList();
			
			if( gbAnim.frames != null )
			{
				// Each cell is a third of the frame's source rectangle; for a 90x60 rectangle, w
				// is 30 and h is 20.
				float w = frame.frameData.sourceRect.width / 3f;
				float h = frame.frameData.sourceRect.height / 3f;
				
				int index = 0;
				
				// READ FRAME ANIMATION
				for( line = 0; line < 3; line++ )
				{
					for( column = 0; column < 3; column++ )
					{
						// ANIMA->FRAME[i]
						GBAnimaFrame frameNew = new GBAnimaFrame();
						if( frameNew != null )
						{
							// ANIMA->FRAME[i]->SOURCERECT
							frameNew.frameData = new GBAnimaFrameData();
							if( frameNew.frameData != null )
							{
								frameNew.frameData.sourceRect.width = w;
								frameNew.frameData.sourceRect.height = h;
								frameNew.frameData.sourceRect.x = frame.frameData.sourceRect.x + ( column * w );
								// Cell frames get no duration or scale, so both stay 0; during
								// playback with per-frame durations, each Update then advances a
								// frame.
								frameNew.frameData.sourceRect.y = frame.frameData.sourceRect.y + ( line * h );

								frameNew.frameData.originalSize.x = w;
								frameNew.frameData.originalSize.y = h;
								
								// ANIMA->FRAME[i]->DRAWOFFSET
								frameNew.frameData.drawOffset.x = 0;
								frameNew.frameData.drawOffset.y = 0;

								// ANIMA->FRAME[i]->ID
								frameNew.frameData.id = index.ToString();
							}
							
							// ANIMA->FRAME[i]->FLIPH
							frameNew.flipH = false;

							// ANIMA->FRAME[i]->FLIPV
							frameNew.flipV = false;

							// ANIMA->FRAME[i]->INDEX
							frameNew.index = gbAnim.frames.Count;

							// ANIMA->ADD->FRAME[i]										
							gbAnim.frames.Add( frameNew );
						}
						
						// The ids 0 to 8 follow the same row-major order, so SetFrame with 4
						// selects the centre cell.
						index++;
					}
				}
			}

			// ANIMA->INDEX
			gbAnim.index = animas.Count;
			
			// ADD->ANIMATION
			animas.Add( gbAnim );
			
			// Calling it twice with the same names appends a second animation of the same name,
			// and name lookups find the first.
			return gbAnim.name;
		}
		
		return null;
	}

	
	//========================================================
	// SET FRAME & ANIMATION & SOURCERECT
	//========================================================
	public bool SetAnimation( int animationIndex, int frameIndex )
	{	
		// Returns false when the frame is invalid, but the animation has still been switched and
		// shows frame 0.
		if( this.SetAnimation( animationIndex ) == true )
			return this.SetFrame( frameIndex );
		
		return false;
	}

	public bool SetAnimation( string animationName, int frameIndex )
	{	
		if( this.SetAnimation( animationName ) == true )
			return this.SetFrame( frameIndex );
		
		return false;
	}

	public bool SetAnimation( string animationName, string frameName )
	{	
		if( this.SetAnimation( animationName ) == true )
			return this.SetFrame( frameName );
		
		return false;
	}
	
	public bool SetAnimation( int animationIndex, string frameName )
	{	
		if( this.SetAnimation( animationIndex ) == true )
			return this.SetFrame( frameName );
		
		return false;
	}

	//========================================================
	// ANIMATION
	//========================================================
	public bool SetAnimation( int animationIndex )
	{
		// Selecting an animation stops playback and zeroes both timers, so Play must be called
		// again afterwards.
		if( this.animas != null && animationIndex >= 0 && animationIndex < this.animas.Count )
		{
			this.isPlaying = false;
			this.curAnima = (GBAnimaManager.GBAnima)this.animas[animationIndex];
			this.animaTime = 0f;
			this.frameTime = 0f;
			
			// Its result is not checked, so an animation with no frames still becomes current.
			this.SetFrame( 0 );
			
			return true;
		}
		
		return false;
	}

	public bool SetAnimation( string animationName )
	{
		// Unlike the index overload, this one needs a non-null name, because it is lowercased
		// before the search.
		if( this.animas != null && this.animas.Count > 0 )
		{
			int i;
			GBAnimaManager.GBAnima anima;
			
			string name = animationName.ToLower();

			for( i = 0; i < this.animas.Count; i++ )
			{
				anima = (GBAnimaManager.GBAnima)this.animas[i];
				// The first animation with the name wins when names repeat.
				if( anima.name == name ) 
				{
					this.isPlaying = false;
					this.curAnima = anima;
					this.animaTime = 0f;
					this.frameTime = 0f;
					
					this.SetFrame( 0 );
					
					return true;
				}
			}
		}
		
		return false;
	}

	//========================================================
	// FRAME
	//========================================================
	public bool SetFrame( int frameIndex )
	{
		// Valid indexes are 0 to frames.Count - 1; any other value leaves the current frame
		// unchanged and returns false.
		if( this.curAnima != null && this.curAnima.frames != null && frameIndex >= 0 && frameIndex < this.curAnima.frames.Count )
		{
			this.curFrame = (GBAnimaManager.GBAnimaFrame)this.curAnima.frames[frameIndex];
			// Only the frame timer restarts; animaTime keeps counting across frame changes.
			this.frameTime = 0f;

			return true;
		}
		
		return false;
	}

	public bool SetFrame( string frameName )
	{
		if( this.curAnima != null && this.curAnima.frames != null && this.curAnima.frames.Count > 0 )
		{
			int i;
			GBAnimaManager.GBAnimaFrame frame;
			
			string name = frameName.ToLower();

			for( i = 0; i < curAnima.frames.Count; i ++ )
			{
				frame = (GBAnimaManager.GBAnimaFrame)curAnima.frames[i];
				// Frames with no frameData can never be found by name.
				if( frame.frameData != null && frame.frameData.id == name )
				{
					this.curFrame = frame;
					this.frameTime = 0f;
					
					return true;
				}
			}
		}
		
		return false;
	}

	
	//========================================================
	// INDEX ANIMATION BY NAME
	//========================================================
	public int GetAnimationIndex( string animationName )
	{
		// Returns -1 when nothing is loaded or no name matches.
		if( this.animas != null && this.animas.Count > 0 )
		{
			int i;

			GBAnimaManager.GBAnima a;
			string name = animationName.ToLower();

			for( i = 0; i < this.animas.Count; i++ )
			{
				a = (GBAnimaManager.GBAnima)this.animas[i];
				// Search order is list order, so with duplicate names the lowest index is
				// returned.
				if( a != null && a.name == name ) 
				{
					return i;
				}
			}
		}
		return -1;
	}

	//========================================================
	// ANIMATION BY NAME
	//========================================================
	public GBAnimaManager.GBAnima GetAnimation( string animationName )
	{
		// The bounds check repeats GetAnimationIndex's result range, so any -1 gives null.
		int pos = this.GetAnimationIndex( animationName );
		if( pos >= 0 && pos < animas.Count && animas[ pos ] != null  )
			return (GBAnimaManager.GBAnima)this.animas[ pos ];
		
		return null;
	}

	//========================================================
	// INDEX FRAME BY NAME
	//========================================================
	public int GetFrameIndex( string animationName, string frameName )
	{
		// Looks up by name only; the current animation is not used or changed.
		GBAnimaManager.GBAnima a = this.GetAnimation( animationName ); 
		if( a != null )
		{
			int i;
			GBAnimaManager.GBAnimaFrame f;
			string name = frameName.ToLower();

			for( i = 0; i < a.frames.Count; i++ ) 
			{
				f = (GBAnimaManager.GBAnimaFrame)a.frames[i];
				
				if( f != null && f.frameData != null && f.frameData.id == name )
					return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Works on any animation object, including one taken from another manager.
	/// </summary>
	public int GetFrameIndex( GBAnimaManager.GBAnima anima, string frameName )
	{
		if( anima != null )
		{
			int i;
			GBAnimaManager.GBAnimaFrame f;
			string name = frameName.ToLower();
			
			for( i = 0; i < anima.frames.Count; i++ ) 
			{
				f = (GBAnimaManager.GBAnimaFrame)anima.frames[i];
				
				if( f != null && f.frameData != null && f.frameData.id == name )
					return i;
			}
		}
		
		return -1;
	}

	//========================================================
	// FRAME BY NAME & INDEX
	//========================================================
	public GBAnimaManager.GBAnimaFrame GetFrame( string animationName, string frameName )
	{
		// Returns null when either name is not found; the current animation and frame are not
		// changed.
		GBAnimaManager.GBAnima a = this.GetAnimation( animationName ); 
		if( a != null )
		{
			int pos = this.GetFrameIndex( a, frameName );
			if( pos >= 0 && pos < a.frames.Count )
				return (GBAnimaManager.GBAnimaFrame)a.frames[ pos ];
		}
		
		return null;
	}

	public GBAnimaManager.GBAnimaFrame GetFrame( GBAnimaManager.GBAnima anima, string frameName )
	{
		if( anima != null )
		{
			int pos = this.GetFrameIndex( anima, frameName );
			if( pos >= 0 && pos < anima.frames.Count )
				return (GBAnimaManager.GBAnimaFrame)anima.frames[ pos ];
		}
		
		return null;
	}

	/// <summary>
	/// Index lookup within a named animation, with the same null result on failure.
	/// </summary>
	public GBAnimaManager.GBAnimaFrame GetFrame( string animationName, int frameIndex )
	{
		GBAnimaManager.GBAnima a = this.GetAnimation( animationName ); 
		if( a != null && frameIndex >= 0 && frameIndex < a.frames.Count ) 
			return (GBAnimaManager.GBAnimaFrame)a.frames[frameIndex];
		
		return null;
	}

	public GBAnimaManager.GBAnimaFrame GetFrame( GBAnimaManager.GBAnima anima, int frameIndex )
	{
		if( anima != null && frameIndex >= 0 && frameIndex < anima.frames.Count ) 
			return (GBAnimaManager.GBAnimaFrame)anima.frames[frameIndex];

		return null;
	}
	
	//========================================================
	// SOURCE RECT
	//========================================================
	public Rect GetSourceRect( int animationIndex, int frameIndex )
	{
		// A default Rect is all zeros and is returned whenever either index is out of range or the
		// frame has no data.
		Rect rect = new Rect();
		
		// Works on any animation, not only the current one, and leaves playback state untouched.
		if( animas != null && animationIndex >= 0 && animationIndex < animas.Count && frameIndex >= 0 )
		{
			GBAnimaManager.GBAnima a = (GBAnimaManager.GBAnima)animas[ animationIndex ];
			if( a != null && frameIndex < a.frames.Count )
			{
				GBAnimaManager.GBAnimaFrame f = (GBAnimaManager.GBAnimaFrame)a.frames[ frameIndex ];
				if( f != null && f.frameData != null )
					rect = f.frameData.sourceRect;
			}
		}
		
		return rect;
	}

	
	//========================================================
	// DRAW OFFSET
	//========================================================
	public Vector2 GetDrawOffset( int animationIndex, int frameIndex )
	{
		Vector2 offset = Vector2.zero;
		
		if( this.animas != null && animationIndex >= 0 && animationIndex < this.animas.Count && frameIndex >= 0 )
		{
			GBAnimaManager.GBAnima a = (GBAnimaManager.GBAnima)this.animas[ animationIndex ];
			if( a != null && frameIndex < a.frames.Count )
			{
				GBAnimaManager.GBAnimaFrame f = (GBAnimaManager.GBAnimaFrame)a.frames[ frameIndex ];
				if( f != null && f.frameData != null ) 
					offset = f.frameData.drawOffset;
			}
		}
		
		return offset;
	}

	
	//========================================================
	// SOURCE DIMENSION
	//========================================================
	public Vector2 GetOriginalSize( int animationIndex, int frameIndex )
	{
		Vector2 size = Vector2.zero;
		
		if( this.animas != null && animationIndex >= 0 && animationIndex < this.animas.Count && frameIndex >= 0 )
		{
			GBAnimaManager.GBAnima a = (GBAnimaManager.GBAnima)this.animas[ animationIndex ];
			if( a != null && frameIndex < a.frames.Count )
			{
				GBAnimaManager.GBAnimaFrame f = (GBAnimaManager.GBAnimaFrame)a.frames[ frameIndex ];
				if( f != null && f.frameData != null ) 
					size = f.frameData.originalSize;
			}
		}
		
		return size;
	}

	//========================================================
	// PLAY & STOP
	//========================================================
	public void Play( float frameDuration, int loopToFrame )
	{
		// With no current animation, playback never starts and IsPlaying stays false.
		if( this.CurAnima == null )
			return;

		this.isPlaying = true;
		// frameTime is not reset, so time already spent on the current frame counts toward the
		// first step.
		this.playFrameDuration = frameDuration;
		// For example, with 4 frames, loopToFrame 1 plays 0, 1, 2, 3, then repeats 1, 2, 3.
		this.playLoopToFrame = loopToFrame;
	}

	public void Play( float frameDuration, int loopToFrame, int startFrame )
	{
		// The start frame is set after Play; an invalid index keeps the current frame and playback
		// still starts.
		this.Play( frameDuration, loopToFrame );
		this.SetFrame( startFrame );
	}

	public void Play( int loopToFrame )
	{
		// Passing -1 selects each frame's own duration from its data.
		this.Play( -1f, loopToFrame );
	}

	public void Play( int loopToFrame, int startFrame )
	{
		this.Play( -1f, loopToFrame );
		this.SetFrame( startFrame );
	}
	

	/// <summary>
	/// The current frame and timers are kept, so Play resumes from the same frame.
	/// </summary>
	public void Stop()
	{
		this.isPlaying = false;
	}


	//========================================================
	// UPDATE
	//========================================================
	public void Update( float dt )
	{
		// Both timers grow on every call, whether or not an animation is playing.
		this.animaTime += dt;
		// frameTime is only reset by SetFrame, so it keeps growing while stopped.
		this.frameTime += dt;

		if( this.isPlaying == true && this.CurAnima != null )
		{
			// With playFrameDuration 0.1 and dt 0.05, the second call reaches 0.1 and advances; at
			// most one frame is advanced per call, and leftover time is discarded when SetFrame
			// zeroes frameTime.
			if( ( this.playFrameDuration >= 0 && this.frameTime >= this.playFrameDuration ) ||
				( this.playFrameDuration < 0 && this.CurFrame != null && this.frameTime >= this.CurFrame.duration ) )
			{
				// At the last frame the next index would be past the end, so looping or stopping
				// is decided here.
				if( this.CurFrameIndex + 1 >= this.CurAnima.frames.Count )
				{
					// The loop target must be a valid frame index of the current animation; -1
					// means no loop.
					if( this.playLoopToFrame >= 0 && this.playLoopToFrame < this.CurAnima.frames.Count )
					{
						this.SetFrame( playLoopToFrame );
					}
					else
					{
						// Playback ends on the last frame, which stays current and keeps being
						// reported.
						this.isPlaying = false;
					}
				}
				else
				{
					// Moves to the next frame by position, which relies on each frame's index
					// matching its list position.
					this.SetFrame( this.CurFrameIndex + 1 );
				}
			}
		}
	}
	//========================================================
}
