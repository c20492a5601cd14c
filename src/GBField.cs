/*
 * Models a football pitch for a Unity game: its world size, the texture region it maps to, fixed
 * goal, penalty and camera rectangles, box-shaped goal nets used for ball collision, and three
 * partitions of the play area (8 columns, 5 rows and a 16 by 10 grid of cells that sum player
 * weight). The constructor resets state through Init, overlays values from an XML properties file,
 * derives texture scaling and goal geometry, then lays out the partitions in InitZones. Zone, row
 * and grid lookups depend on that having run. Players register in cells through UpdateGrid, and
 * the search methods sample random points to find cells with no weight. CleanUp releases the
 * sprite objects and drops the zone and grid arrays, so no lookup may follow it.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using Random = UnityEngine.Random;

public class GBField {
    /// <summary>
    /// Sprite objects for drawing the field. Within this class they are only cleared by Init and
    /// released by CleanUp, which destroys the manager once it holds no sprites.
    /// </summary>
    public LinkedSpriteManager	spriteManagerField = null;
    public Sprite2				smSpriteField = null;
    public GameObject			spriteGameObjectField = null;

    public Texture			texture;
    /// <summary>
    /// Region of the texture that shows the play area. It is first set in 512-unit reference
    /// coordinates and rescaled to the real texture size only when a texture is given.
    /// </summary>
    public Rect				source;
    public Vector2			size;
    public Vector2			textureWorldSize;
    /// <summary>
    /// World units per texel along each axis, the field size divided by the source region. It stays
    /// (1, 1) when there is no texture.
    /// </summary>
    public Vector2			textureToWorldScale;
    /// <summary>
    /// Offset added when the zone, row and grid rects are laid out. Init sets it to zero and
    /// nothing in this class changes it.
    /// </summary>
    public Vector2			pos;
    public float			centreRadius;
    public Rect				playArea;
	public Rect				cameraBounds;
	public Rect				cameraBoundsThrowIn;
    public float			goalKickX;
    /// <summary>
    /// Read from the goal_posts attribute of the visual properties node; 0 by default.
    /// </summary>
    public int				postResourceType;
    /// <summary>
    /// Multiplier read from slide_scale. Any value above 1 also sets isSlippery.
    /// </summary>
    public float			slideScale;
    public bool				isSlippery;
    public float			slideSpinChance;
    public float			ballStickToGroundChance;
    private Rect[]			zones;				// Up to 8 x-axis zones
    private Vector2			zoneStartPos;
    private Vector2			zoneSize;
    private Rect[]			rows = new Rect[5];	// 5 y-axix rows
    private Vector2			rowStartPos;
    private Vector2			rowSize;
    /// <summary>
    /// Occupancy grid indexed [column, row]: 16 columns along x and 10 rows along y. Each cell
    /// stores its own indices so searches can step to its neighbours.
    /// </summary>
    private GBGrid[,]		grids = new GBGrid[gridWidth, gridHeight];
    private Vector2			gridStartPos;
    private Vector2			gridSize;
    public float			goalAreaHeight;
    public float			goalBarSize;
    public float			topOfNetHeight;
    public float			netTestCollisionX;
    /// <summary>
    /// Index 0 is the goal at negative x and index 1 the goal at positive x, here and in the other
    /// per-goal arrays.
    /// </summary>
    public Rect[]			goalkeeperArea = new Rect[2];
    public Rect[]			goalArea = new Rect[2];
    /// <summary>
    /// Four corners of each goal rect, starting at the minimum corner and going round: (x, y), (x +
    /// w, y), (x + w, y + h), (x, y + h).
    /// </summary>
    public Vector2[,]		goalAreaCorners = new Vector2[2, 4];
    public Vector2[,]		goalAreaCornersBig = new Vector2[2, 4];
    /// <summary>
    /// 3D box of each goal. Field x stays x, field y becomes z, and y is height, running from 0 to
    /// goalAreaHeight.
    /// </summary>
    public Bounds[]			goalAreaBounds = new Bounds[2];
    public GBNet[]			goalTopNet = new GBNet[2];
    public GBNet[]			goalBottomNet = new GBNet[2];
    public GBNet[]			goalBackNet = new GBNet[2];
    public GBNet[]			goalRoofNet = new GBNet[2];
    public Rect[]			penaltyArea = new Rect[2];


    /// <summary>
    /// True once any wall attribute has been read. Walls that are not set keep their ±10000
    /// defaults from Init.
    /// </summary>
    public bool				hasWalls;
    public float			wallLeftX;						// final x position of the wall
    public float			wallRightX;
    public float			wallTopY;
    public float			wallBottomY;

    public bool				hasReflections;
    public Color			reflectionsColour;
    public Color			ballReflectionColour;

    /// <summary>
    /// One occupancy cell: its world rect, the summed gridWeight of the players registered in it,
    /// and its column and row index.
    /// </summary>
    public class GBGrid {
        public Rect		rect;
        public int		playerWeight;
        public int		x;
        public int		y;
    }

    /// <summary>
    /// Axis-aligned box around one part of a goal, with up to six outward-facing planes on its
    /// faces. They are used to detect a segment entering the box.
    /// </summary>
    public class GBNet {
        public Bounds 			bounds;
        /// <summary>
        /// Filled from index 0 in the order top, bottom, left, right, above, below, skipping any
        /// face not asked for. Unfilled slots keep a default Plane whose distance is 0, and
        /// GetCollisionPlaneNormal reads that as the end of the list.
        /// </summary>
        Plane[] 				plane = new Plane[6];
        /// <summary>
        /// Vector returned alongside a plane's normal on a hit, stored at the same index as its
        /// plane.
        /// </summary>
        Vector3[] 				surface = new Vector3[6];

        /// <summary>
        /// Top and bottom are the min-z and max-z faces, left and right the min-x and max-x faces,
        /// and above and below the max-y and min-y faces. Each normal points away from the box. For
        /// example, bounds centred at z = -217.5 with a z extent of 13 give top a normal of (0, 0,
        /// -1) through z = -230.5.
        /// </summary>
        public GBNet(Bounds newBounds, bool makeTop, bool makeBottom, bool makeLeft, bool makeRight, bool makeAbove, bool makeBelow) 
        {
            int i = 0;
            bounds = newBounds;
            if(makeTop) {
                surface[i] = new Vector3(1, 0, 0);
                plane[i++] = new Plane(new Vector3(0, 0, -1), new Vector3(newBounds.center.x, newBounds.center.y, newBounds.center.z - newBounds.extents.z));
            }
            if(makeBottom) {
                surface[i] = new Vector3(-1, 0, 0);
                plane[i++] = new Plane(new Vector3(0, 0, 1), new Vector3(newBounds.center.x, newBounds.center.y, newBounds.center.z + newBounds.extents.z));
            }
            if(makeLeft) {
                surface[i] = new Vector3(0, 0, -1);
                plane[i++] = new Plane(new Vector3(-1, 0, 0), new Vector3(newBounds.center.x - newBounds.extents.x, newBounds.center.y, newBounds.center.z));
            }
            if(makeRight) {
                surface[i] = new Vector3(0, 0, 1);
                plane[i++] = new Plane(new Vector3(1, 0, 0), new Vector3(newBounds.center.x + newBounds.extents.x, newBounds.center.y, newBounds.center.z));
            }
            if(makeAbove) {
                surface[i] = new Vector3(0, 0, -1);
                plane[i++] = new Plane( new Vector3(0, 1, 0), new Vector3(newBounds.center.x, newBounds.center.y + newBounds.extents.y, newBounds.center.z));
            }
            if(makeBelow) {
                surface[i] = new Vector3(0, 0, 1);
                plane[i++] = new Plane(new Vector3(0, -1, 0), new Vector3(newBounds.center.x, newBounds.center.y - newBounds.extents.y, newBounds.center.z));
            }
        }

        /// <summary>
        /// Reports the nearest face that the segment from startPoint to endPoint crosses from
        /// outside to inside. A face counts only when three things hold: startPoint is on its outer
        /// side and endPoint is not, the ray meets the plane, and a point 0.1 past the hit lies
        /// inside bounds. The last test rejects crossings of the infinite plane beside the face.
        /// Returns false with zero vectors when no face qualifies.
        /// </summary>
        public bool GetCollisionPlaneNormal(Vector3 startPoint, Vector3 endPoint, out Vector3 normal, out float distance, out Vector3 getSurface) {
            // Starting value for the nearest hit, so the first valid crossing replaces it. A
            // crossing farther than 10000 along the ray is never reported.
            distance = 10000;
            normal = Vector3.zero;
            getSurface = Vector3.zero;
            float	dist;
            Vector3 diff = endPoint - startPoint;
            // Ray normalises its direction, so dist is a world distance from startPoint, not a
            // fraction of the segment.
            Ray ray = new Ray(startPoint, diff);
            Vector3 collisionPoint;
            int planeIndex;
            bool collided = false;

            for(planeIndex = 0; planeIndex < 6; planeIndex++) {
                // A default slot ends the scan, because filled planes are packed at the front of
                // the array.
                if(plane[planeIndex].distance != 0.0f) {
                    if(plane[planeIndex].GetSide(startPoint) && !plane[planeIndex].GetSide(endPoint)) {
                        if(plane[planeIndex].Raycast(ray, out dist)) {
                            if(distance > dist) {
                                // Steps 0.1 beyond the plane, so the test point falls inside the
                                // box only when the crossing lies within the face itself.
                                collisionPoint = startPoint + diff.normalized * (dist + 0.1f);
                                if(bounds.Contains(collisionPoint)) {
                                    distance = dist;
                                    normal = plane[planeIndex].normal;
                                    getSurface = surface[planeIndex];
                                    collided = true;
                                }
                            }
                        }
                    }
                }
                else {
                    break;
                }
            }
            return collided;
        }
    }


	// -------------------------------------------------

	public class GBGridSearchData {
		/// <summary>
		/// Best cell chosen by a search, plus the summed player weight (and any out-of-field
		/// penalty) of every cell the search looked at.
		/// </summary>
		public GBGrid	grid;
		public int		gridWeight;
	}
    
    
    /// <summary>
    /// GetZoneAtPoint reads zones[7] directly, so this must stay 8 to match.
    /// </summary>
    public const int maxZones = 8;
    public const int halfWayZone = 4;
    
    /// <summary>
    /// FindOpenGridInArc and FindOpenGridInRect have parameters with these same names, which hide
    /// the constants inside their bodies.
    /// </summary>
    public const int gridWidth = 16;
    public const int gridHeight = 10;

    public const int maxPosts = 6;
    /// <summary>
    /// The rows array and InitZones use a literal 5 rather than this constant, so all of them must
    /// change together.
    /// </summary>
    public const int maxRows = 5;
    
	public Vector2 ZoneSize { 
        get { 
            return zoneSize; 
        } 
    }
    
	public Vector2 RowSize { 
        get { 
            return rowSize; 
        } 
    }
    
    
	// -------------------------------------------------
    
    private void Init() {
        Init(false);
    }
    
    	
    /// <summary>
    /// Restores defaults for texture, size and everything LoadProperties can set. With cleanUp true
    /// it leaves the sprite references and arrays alone, so CleanUp can still release them. With
    /// cleanUp false it clears the sprite references and allocates the zone array and every grid
    /// cell; InitZones only fills these, so they must already exist.
    /// </summary>
    private void Init(bool cleanUp) {
        texture = null;
        size = Vector2.zero;
        // Full unit rect until the constructor sets the real source region.
        source = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        textureWorldSize = Vector2.zero;
        pos = Vector2.zero;
        
        postResourceType = 0;
        
        slideScale = 1.0f;
        isSlippery = false;
        slideSpinChance = 0.0f;
        ballStickToGroundChance = 0.0f;
        
        hasWalls = false;
        // Defaults place the walls far outside any field, so an unset side never limits play.
        wallLeftX = -10000.0f;
        wallRightX = 10000.0f;
        wallTopY = -10000.0f;
        wallBottomY = 10000.0f;
        
        hasReflections = false;
        reflectionsColour = new Color(1.0f, 1.0f, 1.0f, 0.2f);
        ballReflectionColour = new Color(1.0f, 1.0f, 1.0f, 0.2f);
		
		if(!cleanUp) {
			spriteManagerField = null;
			smSpriteField = null;
			spriteGameObjectField = null;

			zones = new Rect[ maxZones ];

        
            // The loop names are swapped: x runs over rows and y over columns. Each cell still
            // lands at grids[column, row] with matching stored indices.
            for(int x = 0 ; x < gridHeight ; x++) {
            	for(int y = 0 ; y < gridWidth ; y++) {
	            	grids[y, x] = new GBGrid();
	            	grids[y, x].rect = new Rect(0, 0, 1, 1);
	            	grids[y, x].playerWeight = 0;
					grids[y, x].x = y;
					grids[y, x].y = x;
            	}
            }
		}
    }
    
    
    /// <summary>
    /// Releases the field. Init(true) resets plain values first, then the grid cells and arrays are
    /// dropped. The sprite is removed from its manager and cleared, and its GameObject is
    /// destroyed. The manager itself is cleaned up and destroyed only when it has no sprites or
    /// billboard sprites left. Zone and grid lookups cannot be used after this.
    /// </summary>
    public void CleanUp() {
        Init(true);
        
        if(grids != null) {
            for(int x = 0 ; x < gridHeight ; x++) {
            	for(int y = 0 ; y < gridWidth ; y++) {
                    grids[y, x] = null;
				}
			}
		}
		
		zones = null;
		grids = null;
		
		// Removal from the manager has to happen before smSpriteField is cleared and nulled below.
		if(spriteManagerField != null && smSpriteField != null) {
			spriteManagerField.RemoveSprite( smSpriteField );
		}
		
		if(smSpriteField != null) {
			smSpriteField.Clear();
			smSpriteField.manager = null;
			smSpriteField = null;
		}

		if(spriteGameObjectField) {
			GameObject.Destroy( spriteGameObjectField );
			spriteGameObjectField = null;
		}
		
		// Other sprites may still be in the manager, so it is torn down only when both counts are
		// zero.
		if(spriteManagerField != null && spriteManagerField.GetSpritesCount() <= 0 && spriteManagerField.GetBillboardSpritesCount() <= 0) {
			spriteManagerField.CleanUp();
			GameObject.Destroy( spriteManagerField );
			spriteManagerField = null;
		}
    }
    
    
	// -------------------------------------------------
    
    private bool LoadProperties(string propertiesXmlFileName) {
        TextAsset text = GBUtils.LoadTextFile(propertiesXmlFileName);
        if(text != null) {
            XmlDocument xmlDoc = new XmlDocument();            
            if(xmlDoc != null) {
                // With no resolver, DTDs or external entities named in the file are not fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(text.text);
                
                if(xmlDoc.FirstChild != null) {
                    XmlNode	fieldNode = xmlDoc.FirstChild.NextSibling;
                    if(fieldNode != null && fieldNode.HasChildNodes) {
                        XmlNode propertiesNode = fieldNode["properties"];
                        if(propertiesNode != null && propertiesNode.HasChildNodes) {
                            XmlNode	visualNode = propertiesNode["visual"];
                            if(visualNode != null) {
                                XmlAttribute currentData = visualNode.Attributes["goal_posts"];
                                if(currentData != null) {
                                    postResourceType = int.Parse(currentData.Value);
                                }
                            
                                currentData = visualNode.Attributes["has_reflections"];
                                if(currentData != null) {
                                    hasReflections = bool.Parse(currentData.Value);
                                }
                        
                                currentData = visualNode.Attributes["reflections_colour"];
                                if(currentData != null) {
                                    reflectionsColour = GBUtils.ReadColourFromString(currentData.Value);
                                }

                                currentData = visualNode.Attributes["ball_reflection_colour"];
                                if(currentData != null) {
                                    ballReflectionColour = GBUtils.ReadColourFromString(currentData.Value);
                                }
                            }
                            
                            XmlNode	physicsNode = propertiesNode["physics"];
                            if(physicsNode != null) {
                                XmlAttribute currentData = physicsNode.Attributes["slide_scale"];
                                if(currentData != null) {
                                    // Invariant culture, so a decimal point parses the same way
                                    // under every system locale.
                                    slideScale = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                    // For example, a slide_scale of 1.5 makes the field slippery,
                                    // while 1.0 or 0.8 does not.
                                    isSlippery = (slideScale > 1.0f) ? true : false;
                                }
                                
                                currentData = physicsNode.Attributes["slide_spin_chance"];
                                if(currentData != null) {
                                    slideSpinChance = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                }

                                currentData = physicsNode.Attributes["ball_stick_chance"];
                                if(currentData != null) {
                                    ballStickToGroundChance = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                }
						
                                currentData = physicsNode.Attributes["left_wall"];
                                if(currentData != null) {
                                    wallLeftX = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                    // Setting any one wall enables walls; the other sides keep
                                    // their ±10000 defaults.
                                    hasWalls = true;
                                }
                                    
                                currentData = physicsNode.Attributes["right_wall"];
                                if(currentData != null) {
                                    wallRightX = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                    hasWalls = true;
                                }
                                
                                currentData = physicsNode.Attributes["top_wall"];
                                if(currentData != null) {
                                    wallTopY = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                    hasWalls = true;
                                }
                                
                                currentData = physicsNode.Attributes["bottom_wall"];
                                if(currentData != null) {
                                    wallBottomY = float.Parse(currentData.Value, CultureInfo.InvariantCulture);
                                    hasWalls = true;
                                }
                            }
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    
    /// <summary>
    /// Rescales a rect given in coordinates of a 512 by 512 reference texture to the loaded
    /// texture's pixel size: x and width scale by texture width, y and height by texture height. On
    /// a 1024 by 512 texture, (56, 128, 400, 256) becomes (112, 128, 800, 256). Without a texture
    /// the rect comes back unchanged.
    /// </summary>
    private Rect ScaleRectToOriginalFieldTexture(Rect fromRect) {
        Rect scaledRect = new Rect(fromRect);
        
        if(texture != null) {
            scaledRect.x = scaledRect.x / 512 *	texture.width;
            scaledRect.y = scaledRect.y / 512 *	texture.height;
            scaledRect.width = scaledRect.width / 512 * texture.width;
            scaledRect.height = scaledRect.height / 512 * texture.height;
        }

        return scaledRect;
    }

    
    /// <summary>
    /// Same 512-based scaling for a single width; unchanged when there is no texture.
    /// </summary>
    private float ScaleWidthToOriginalFieldTexture(float fromWidth) {
        float scaled = fromWidth;
        
        if(texture != null) {
            scaled = scaled / 512 * texture.width;
        }
        return scaled;
    }

    
    /// <summary>
    /// Height counterpart of ScaleWidthToOriginalFieldTexture, scaling by texture height.
    /// </summary>
    private float ScaleHeightToOriginalFieldTexture(float fromHeight) {
        float scaled = fromHeight;
        
        if(texture != null) {
            scaled = scaled / 512 * texture.height;
        }
        return scaled;
    }
    
    
    // -------------------------------------------------
    
    public GBField(string propertiesXmlFileName, Texture newTexture, Vector2 newWorldSize) {
		// Order matters here. Init resets defaults and allocates the arrays, LoadProperties then
		// overrides some defaults, and the fixed geometry below is set last.
		Init();
		
        // load custom field properties        
        LoadProperties(propertiesXmlFileName);

		
		texture = newTexture;
        size = newWorldSize;
        textureToWorldScale = new Vector2(1, 1);
        
        // Centred on the world origin: a 2000 by 1200 field gives (-1000, -600, 2000, 1200).
        playArea = new Rect(-newWorldSize.x / 2, -newWorldSize.y / 2, newWorldSize.x, newWorldSize.y);
        
        goalAreaHeight = 120;
        goalBarSize = 25;
        // Height of the top of the crossbar: 120 + 25 = 145.
        topOfNetHeight = goalAreaHeight + goalBarSize;

        // Play area's region in 512-unit reference texture coordinates; it is rescaled below only
        // when there is a texture.
        source = new Rect(56.0f, 128.0f, 400.0f, 256.0f);
        
        centreRadius = 180.0f;
        goalKickX = 890.0f;
        netTestCollisionX = 900.0f;

        cameraBounds = new Rect(-1275.0f, -1275.0f, 2550.0f, 2550.0f);
        
		// a small area to make sure if we slide the ball it will be eventually be contained and not pop out.
        Vector2 throwInClamp = new Vector2(100, 200);
        // Adds 100 on each side in x and 200 on each side in y, then removes 100 from the height,
        // which pulls in the high-y edge. With the 2000 by 1200 example this gives (-1100, -800,
        // 2200, 1500).
        cameraBoundsThrowIn = new Rect(playArea.x - throwInClamp.x, playArea.y - throwInClamp.y, playArea.width + throwInClamp.x * 2.0f, playArea.height + throwInClamp.y * 2.0f - 100);    // -100 fixes bottom right / left wander out of field
        
		// Fixed world rects for each goal, mirrored about x = 0.
		goalkeeperArea[0] = new Rect(-970, -235, 120, 470);
		goalkeeperArea[1] = new Rect(850, -235, 120, 470);
		goalArea[0] = new Rect(-1140.0f, -205.0f, 140, 410);
		goalArea[1] = new Rect(1000.0f, -205.0f, 140, 410);
        penaltyArea[0] = new Rect(-1000.0f, -415.0f, 340, 830);
		penaltyArea[1] = new Rect(660.0f, -415.0f, 340, 830);


        // This block runs only when there is a texture. Without one, the scale stays (1, 1), the
        // goal corners and bounds keep their defaults, and the net arrays hold null.
        if(texture != null) {
            source = ScaleRectToOriginalFieldTexture(source);
            
            // With a source width of 800 on a 2000-wide field, each texel spans 2.5 world units,
            // and a 1024-wide texture then covers 2560 units.
            textureToWorldScale.x = size.x / source.width;
            textureToWorldScale.y = size.y / source.height;
            textureWorldSize.x = textureToWorldScale.x * texture.width;
            textureWorldSize.y = textureToWorldScale.y * texture.height;
            
            int team;
            for(team = 0; team < 2; team++) {
                goalAreaCorners[team, 0] = new Vector2(goalArea[team].x, goalArea[team].y);
                goalAreaCorners[team, 1] = new Vector2(goalArea[team].x + goalArea[team].width, goalArea[team].y);
                goalAreaCorners[team, 2] = new Vector2(goalArea[team].x + goalArea[team].width, goalArea[team].y + goalArea[team].height);
                goalAreaCorners[team, 3] = new Vector2(goalArea[team].x, goalArea[team].y + goalArea[team].height);

                // The same rect, widened by 100 on both y sides.
                goalAreaCornersBig[team, 0] = new Vector2(goalArea[team].x, goalArea[team].y - 100);
                goalAreaCornersBig[team, 1] = new Vector2(goalArea[team].x + goalArea[team].width, goalArea[team].y - 100);
                goalAreaCornersBig[team, 2] = new Vector2(goalArea[team].x + goalArea[team].width, goalArea[team].y + goalArea[team].height + 100);
                goalAreaCornersBig[team, 3] = new Vector2(goalArea[team].x, goalArea[team].y + goalArea[team].height + 100);

			    // For goal 0, the rect (-1140, -205, 140, 410) gives a centre of (-1070, 60, 0)
			    // and a size of (140, 120, 410).
			    goalAreaBounds[team] = new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2, goalAreaHeight / 2, goalArea[team].y + goalArea[team].height / 2), new Vector3(goalArea[team].width, goalAreaHeight, goalArea[team].height) );

                // Adds 1 unit to each size dimension of every net box.
                float off = 1.0f;
                if(team == 0) {
                    // Goal 0's nets are shifted half a bar width toward negative x. The top net
                    // sits on the goal's low-y side, with centre (-1082.5, 60, -217.5) and size
                    // (166, 121, 26).
                    goalTopNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2 - goalBarSize/2, goalAreaHeight / 2, goalArea[team].y - goalBarSize/2), new Vector3(goalArea[team].width + goalBarSize + off, goalAreaHeight + off, (goalBarSize + off))), true, true, true, true, false, false);
				    goalBottomNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2 - goalBarSize/2, goalAreaHeight / 2, goalArea[team].y + goalArea[team].height + goalBarSize/2), new Vector3(goalArea[team].width + goalBarSize + off, goalAreaHeight + off, goalBarSize + off)), true, true, true, true, false, false);
				    // Goal 0's back net has only its max-x face, the one facing positive x.
				    goalBackNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x - goalBarSize/2, goalAreaHeight / 2, goalArea[team].y + goalArea[team].height / 2), new Vector3(goalBarSize + off, goalAreaHeight + off, goalArea[team].height + off)), false, false, false, true, false, false);
				    // The roof box is centred at height 132.5 with a height of 26. It reaches 25
				    // beyond the goal on each z side, giving a z size of 461, and has all six
				    // faces.
				    goalRoofNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2 - goalBarSize/2, goalAreaHeight + goalBarSize/2, goalArea[team].y + goalArea[team].height / 2), new Vector3(goalArea[team].width + goalBarSize + off, goalBarSize + off, goalArea[team].height + goalBarSize*2 + off)), true, true, true, true, true, true);
				}
				else {
                    // Goal 1 mirrors goal 0, but its nets are shifted half a bar width toward
                    // positive x.
                    goalTopNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2 + goalBarSize/2, goalAreaHeight / 2, goalArea[team].y - goalBarSize/2), new Vector3(goalArea[team].width + goalBarSize + off, goalAreaHeight + off, (goalBarSize + off))), true, true, true, true, false, false);
				    goalBottomNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2 + goalBarSize/2, goalAreaHeight / 2, goalArea[team].y + goalArea[team].height + goalBarSize/2), new Vector3(goalArea[team].width + goalBarSize + off, goalAreaHeight + off, goalBarSize + off)), true, true, true, true, false, false);
				    // Goal 1's back net gets both its min-x and max-x faces.
				    goalBackNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width + goalBarSize/2, goalAreaHeight / 2, goalArea[team].y + goalArea[team].height / 2), new Vector3(goalBarSize + off, goalAreaHeight + off, goalArea[team].height + off)), false, false, true, true, false, false);
				    goalRoofNet[team] = new GBNet( new Bounds( new Vector3(goalArea[team].x + goalArea[team].width / 2 + goalBarSize/2, goalAreaHeight + goalBarSize/2, goalArea[team].y + goalArea[team].height / 2), new Vector3(goalArea[team].width + goalBarSize + off, goalBarSize + off, goalArea[team].height + goalBarSize*2 + off)), true, true, true, true, true, true);
				}
            }
        }
        
        // Needs size and the arrays from Init, so it runs last and also runs when there is no
        // texture.
        InitZones();
    }


	// -------------------------------------------------

	private void InitZones() {

        // player zones x axis
        zoneStartPos = new Vector2(-size.x / 2 + pos.x, -size.y / 2 + pos.y);
        // Splits the field, starting from its low corner at pos minus half the size, into 8 equal
        // columns, 5 equal rows and a 16 by 10 grid. A 2000-wide field gives 250-wide columns and
        // 125-wide cells. Every cell's weight is reset to 0, so players have to be registered
        // again through UpdateGrid afterwards.
        zoneSize = new Vector2(size.x / maxZones, size.y);        
        int i;
        Vector2 newPos = new Vector2(zoneStartPos.x, zoneStartPos.y);
        for(i = 0; i < maxZones; i++) {
            zones[i] = new Rect(newPos.x, newPos.y, zoneSize.x, zoneSize.y);
            newPos.x += zoneSize.x;
        }


        // new row zones for y axis
        rowStartPos = new Vector2(-size.x / 2 + pos.x, -size.y / 2 + pos.y);        
        rowSize = new Vector2(size.x, size.y / 5.0f);
        newPos = new Vector2(rowStartPos.x, rowStartPos.y);
        for(i = 0; i < 5; i++) {
            rows[i] = new Rect(newPos.x, newPos.y, rowSize.x, rowSize.y);
            newPos.y += rowSize.y;
        }


		// math work out of grids
        gridStartPos = new Vector2(-size.x / 2 + pos.x, -size.y / 2 + pos.y);        
        gridSize = new Vector2(size.x / gridWidth, size.y / gridHeight);
        
        // create the grid map
        int x, y;
        newPos = new Vector2(gridStartPos.x, gridStartPos.y);
        // Row by row: x returns to the start of each row, while y climbs by one cell height.
        for(y = 0 ; y < gridHeight ; y++) {
            newPos.x = gridStartPos.x;
            for(x = 0 ; x < gridWidth ; x++) {
				grids[x, y].playerWeight = 0;
                grids[x, y].rect = new Rect(newPos.x, newPos.y, gridSize.x, gridSize.y);
				grids[x, y].x = x;
				grids[x, y].y = y;
                newPos.x += gridSize.x;
            }
            newPos.y += gridSize.y;
        }
    }


    public int ConvertZone(int zone) {
        return zone;
    }
    

    /// <summary>
    /// Maps a world x to a column index from 0 to 7. Points left of the field give 0 and points
    /// right of it give 7. In between, the index is computed from the origin-centred field, so it
    /// matches the zone rects only while pos is zero. With 250-wide zones, x = 130 gives (130 +
    /// 1000) / 250 = 4.52, which is zone 4. An x exactly on the right edge gives 8, which is
    /// clamped to 7.
    /// </summary>
    public int GetZoneAtPoint(Vector2 pos) {
		int foundZone = -1;
		if(pos.x < zones[0].x) {
			foundZone = 0;
		}
		else if(pos.x > zones[7].x + zones[7].width) {
			foundZone = maxZones - 1;
		}
		else {
			foundZone = (int)((pos.x + size.x / 2) / zoneSize.x);
		}
		if(foundZone < 0) foundZone = 0;
		if(foundZone > maxZones - 1) foundZone = maxZones - 1;
		
		return foundZone;
	} 
    
    
    /// <summary>
    /// Clamps the index to 0..7, so an out-of-range zone returns an end column instead of failing.
    /// </summary>
    public Rect GetZoneRect(int zone) {
        if(zone < 0) zone = 0;
        if(zone > maxZones - 1) zone = maxZones - 1;
        return zones[zone];
    }


    public float GetZoneRectRightEdge(int zone) {
        if(zone < 0) zone = 0;
        if(zone > maxZones - 1) zone = maxZones - 1;
        return zones[zone].x + zones[zone].width;
    }


    public float GetZoneRectLeftEdge(int zone) {
        if(zone < 0) zone = 0;
        if(zone > maxZones - 1) zone = maxZones - 1;
        return zones[zone].x;
    }

    
    /// <summary>
    /// Clamps the index to 0..4 and returns a copy of that row's rect.
    /// </summary>
    public Rect GetRowRect(int row) {
		if(row < 0) {
			row = 0;
		}
		else if(row > maxRows - 1) {
			row = maxRows - 1;			
		}
		return new Rect(rows[row]);
	}
    
    
    /// <summary>
    /// Builds one rect spanning from the left edge of zoneStart to the right edge of zoneEnd, and
    /// from the low edge of rowStart to the high edge of rowEnd, with each index clamped. With
    /// 250-wide zones starting at -1000, zones 2 to 3 give x = -500 and width 500. If zoneEnd comes
    /// before zoneStart the width is zero or negative, and the same holds for rows.
    /// </summary>
    public Rect GetZoneAndRowRect(int zoneStart, int zoneEnd, int rowStart, int rowEnd) {
        Rect newRect;
        Rect rect2;
        newRect = new Rect();
        
        rect2 = GetZoneRect(zoneStart);
        newRect.x = rect2.x;
        
        rect2 = GetZoneRect(zoneEnd);
        newRect.width = rect2.x + rect2.width - newRect.x;

        rect2 = GetRowRect(rowStart);
        newRect.y = rect2.y;

        rect2 = GetRowRect(rowEnd);
		newRect.height = rect2.y + rect2.height - newRect.y;
        
        return newRect;
    }

    
    /// <summary>
    /// Finds the cell under a world point, using the origin-centred field. The int cast truncates
    /// toward zero, so a point up to one cell beyond the low x or y edge still maps to index 0.
    /// Farther out, or past the high edges, the result is null unless clampToField pulls the index
    /// to the nearest edge cell. With 125-wide cells, x = -930 gives 70 / 125 = 0.56, which is
    /// column 0.
    /// </summary>
    public GBGrid GetGridAtPoint(Vector2 pos, bool clampToField) {
		int x = (int) ( (pos.x + size.x / 2 ) / gridSize.x );
		int y = (int) ( (pos.y + size.y / 2 ) / gridSize.y );
		if(clampToField) {
			if(x < 0) x = 0;
			if(x > gridWidth - 1) x = gridWidth - 1;
			if(y < 0) y = 0;
			if(y > gridHeight - 1) y = gridHeight - 1;
		}
		if(x < 0 || x > gridWidth - 1 || y < 0 || y > gridHeight - 1) {
			return null;
		}
		return grids[x, y];
	}


    /// <summary>
    /// Bounds-checked access by column and row; null outside the 16 by 10 grid.
    /// </summary>
    public GBGrid GetGrid(int x, int y) {
        if(x < 0 || x > gridWidth - 1 || y < 0 || y > gridHeight - 1) {
            return null;
        }

        return grids[x, y];
	}
	
	
    /// <summary>
    /// Walks along y from startGrid, adding direction to the row each step, and returns the first
    /// cell with zero weight. It checks at most maxSearch cells including the start, and always
    /// checks the start. It stops at the grid edge, and checks only the start when direction is 0.
    /// With maxSearch 3 and direction 1 it checks rows y, y + 1 and y + 2. Returns null when no
    /// free cell is found.
    /// </summary>
    public GBGrid FindFirstOpenGridInColumn(GBGrid startGrid, int direction, int maxSearch) {
        if(startGrid == null) {
            return null;
        }
        
        GBGrid grid = startGrid;
        int count = 0;
		while(grid != null) {
			if(grid.playerWeight == 0) {
				return grid;
			}
			else if(direction == 0) {
				break;
			}

			grid = GetGrid(grid.x, grid.y + direction);
            count++;
            if(count >= maxSearch) {
                break;
            }
		}
		
        return null;
    }


    /// <summary>
    /// Same walk as FindFirstOpenGridInColumn, but stepping the column index by direction instead.
    /// </summary>
    public GBGrid FindFirstOpenGridInRow(GBGrid startGrid, int direction, int maxSearch) {
        if(startGrid == null) {
            return null;
        }
        
        GBGrid grid = startGrid;
        int count = 0;
		while(grid != null) {
			if(grid.playerWeight == 0) {
				return grid;
			}
			else if(direction == 0) {
				break;
			}
			
			grid = GetGrid(grid.x + direction, grid.y);
            count++;
            if(count >= maxSearch) {
                break;
            }
		}
		
        return null;
    }
    
    
    /// <summary>
    /// Samples up to maxSearches random points at random angles and radii around centre, using
    /// GBUtils.GetVectorFromAngle, and looks at the cell under each point; points off the field are
    /// skipped. Here the gridWidth and gridHeight parameters hide the class constants and give the
    /// size of the block of cells to inspect around each hit. GetGrid inside still bounds indices
    /// by the constants. The search ends early once the weight total is 0 or less.
    /// </summary>
    public GBGridSearchData FindOpenGridInArc(Vector2 centre, float angleStart, float angleEnd, float minRadius, float maxRadius, int gridWidth, int gridHeight, int outsideBoundaryWeight, int maxSearches) {
        GBGridSearchData result = new GBGridSearchData();
        result.grid = null;
        result.gridWeight = 0;
        int i;


        // result carries over between samples. Both the chosen cell and the weight total build up
        // across iterations, so the early exit needs the running total, not just the latest block,
        // to be 0 or less.
        for(i = maxSearches ; i > 0 ; i--) {
            float randAngle = Random.Range(angleStart, angleEnd);
            float randRadius = Random.Range(minRadius, maxRadius);
            Vector2 randVec = GBUtils.GetVectorFromAngle(randAngle);
            Vector2 randPos = centre + randVec * randRadius;
            GBGrid grid2 = GetGridAtPoint(randPos, false);
            if(grid2 != null) {
                if(gridWidth > 1 && gridHeight > 1) {
                    // get a square around our centre
                    int lx, ly;
                    int tx, ty;
                    int x, y;

                    // Offsets the block around the hit cell. With a width of 3, RoundToInt(1.5) is
                    // 2, so tx = x - 1 and lx = x + 1, centring the block on the hit. With a width
                    // of 2 the block covers x and x + 1.
                    tx = grid2.x + (-Mathf.RoundToInt(gridWidth / 2.0f) + 1);           
                    ty = grid2.y + (-Mathf.RoundToInt(gridHeight / 2.0f) + 1);            
                    lx = tx + gridWidth - 1;
                    ly = ty + gridHeight - 1;
                    
                    for(y = ty ; y <= ly ; y++) {
                        for(x = tx ; x <= lx ; x++) {
                            grid2 = GetGrid(x, y);
                            if(grid2 != null) {
                                // Replaces the current pick in three cases: no pick exists yet;
                                // the pick is occupied and this cell is empty; or this cell is
                                // empty and a coin flip from Random.Range(0, 2), which returns 0
                                // or 1, comes up 0. An occupied cell becomes the pick only when it
                                // is the first cell seen.
                                if(result.grid == null || (result.grid.playerWeight > 0 && grid2.playerWeight <= 0) || (grid2.playerWeight <= 0 && Random.Range(0, 2) == 0)) {
                                    result.grid = grid2;
                                }
                                result.gridWeight += grid2.playerWeight;
                            }
                            else {
                                // Each cell beyond the grid adds outsideBoundaryWeight to the
                                // total, so blocks that hang over the edge count as busier.
                                result.gridWeight += outsideBoundaryWeight;
                            }
                        }
                    }
                }
                else {
                    // Single-cell mode has no coin flip. The first cell hit stays the pick unless
                    // a later sample lands on an empty cell while the pick is occupied.
                    if(result.grid == null || (result.grid.playerWeight > 0 && grid2.playerWeight <= 0)) {
                        result.grid = grid2;
                    }
                    result.gridWeight += grid2.playerWeight;
                }
                if(result.gridWeight <= 0) {
                    break;
                }
            }         
        }

        
        return result;
    }




    /// <summary>
    /// Same search as FindOpenGridInArc, but each sample is a uniform random point inside rect
    /// rather than a point on an arc.
    /// </summary>
    public GBGridSearchData FindOpenGridInRect(Rect rect, int gridWidth, int gridHeight, int outsideBoundaryWeight, int maxSearches) {
        GBGridSearchData result = new GBGridSearchData();
        result.grid = null;
        result.gridWeight = 0;
        int i;


        GBGrid grid2;
        for(i = maxSearches; i > 0 ; i--) {
            Vector2 randPos;
            randPos.x = Random.Range(rect.x, rect.x + rect.width);
            randPos.y = Random.Range(rect.y, rect.y + rect.height);
            grid2 = GetGridAtPoint(randPos, false);
            if(grid2 != null) {

                if(gridWidth > 1 && gridHeight > 1) {
                    // get a square around our centre
                    int lx, ly;
                    int tx, ty;
                    int x, y;

                    tx = grid2.x + (-Mathf.RoundToInt(gridWidth / 2.0f) + 1);           
                    ty = grid2.y + (-Mathf.RoundToInt(gridHeight / 2.0f) + 1);            
                    lx = tx + gridWidth - 1;
                    ly = ty + gridHeight - 1;

                    for(y = ty ; y <= ly ; y++) {
                        for(x = tx ; x <= lx ; x++) {
                            grid2 = GetGrid(x, y);
                            if(grid2 != null) {
                                if(result.grid == null || (result.grid.playerWeight > 0 && grid2.playerWeight <= 0) || (grid2.playerWeight <= 0 && Random.Range(0, 2) == 0)) {
                                    result.grid = grid2;
                                }
                                result.gridWeight += grid2.playerWeight;
                            }
                            else {
                                result.gridWeight += outsideBoundaryWeight;
                            }
                        }
                    }
                }
                else {
                    if(result.grid == null || (result.grid.playerWeight > 0 && grid2.playerWeight <= 0)) {
                        result.grid = grid2;
                    }
                    result.gridWeight += grid2.playerWeight;
                }

                if(result.gridWeight <= 0) {
                    break;
                }
            }         
        }


        return result;

    }



    /// <summary>
    /// Moves a player's weight to the cell under their position. The lookup is clamped, so a cell
    /// is always found while the grid exists. The old cell's weight is reduced first unless it is
    /// already 0 or less, as after InitZones resets every cell. A player who stays in the same cell
    /// has their weight subtracted and added back, so the cell ends where it was. A null player is
    /// ignored.
    /// </summary>
    public void UpdateGrid(GBSprite player) {
        if(player == null) {
            return;
        }
        GBGrid grid2 = GetGridAtPoint(player.pos, true);
        if(grid2 != null) {
            if(player.grid != null && player.grid.playerWeight > 0) {
                player.grid.playerWeight -= player.gridWeight;
            }
            
            player.grid = grid2;
            grid2.playerWeight += player.gridWeight;
        }
    }
}
