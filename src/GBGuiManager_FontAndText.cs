/*
 * Draws text for GUI controls with one sprite per character, using glyph metrics loaded from a
 * glyph-sheet XML and a texture. GBFont.Load fills the glyph table and scale, and GBFont's lookups
 * give per-character metrics and string widths. GBText keeps a growing pool of character sprites
 * in the font's sprite manager and lays them out in UpdateGameObjects. That method caches the last
 * layout inputs so it only repositions when the control, menu, font, scale or text has changed.
 * GBControl owns an optional GBText, creates it the first time Text is assigned, and feeds it
 * position, visibility and alpha.
 */
using UnityEngine;
using ArabicSupport;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

public partial class GBGuiManager : MonoBehaviour
{
	public partial class GBFont
	{
		/// <summary>
		/// Loads the texture first and parses the glyph XML only when the texture loaded, so a
		/// missing texture leaves the font empty after Unload. Glyphs are appended to
		/// charProperties, which is only created here if null and never cleared in this method.
		/// </summary>
		public void Load(string fontXmlFileName, string textureFileName, float newLineHeight)
		{
			Unload();
			texture = GBUtils.LoadTexture(textureFileName);
			
			if(texture != null)
			{
				if(spriteManager != null && spriteManager.material != null)
				{
					spriteManager.material.color = Color.white;
					spriteManager.material.mainTexture = texture;
				}
				
				if(charProperties == null)
				{
					charProperties = new System.Collections.ArrayList();
				}
				
				if(charProperties != null)
				{
					TextAsset txtasset = GBUtils.LoadTextFile(fontXmlFileName);
					if(txtasset != null)
					{			
						XmlDocument xmldoc = new XmlDocument();
						
						if(xmldoc != null)
						{						
							xmldoc.LoadXml(txtasset.text);
							
							if(xmldoc.FirstChild != null)
							{
								// Skips the document's first node, normally the XML declaration,
								// and treats the next sibling as the glyph-sheet root holding the
								// common and chars elements.
								XmlNode glyphsheetnode = xmldoc.FirstChild.NextSibling;							
								if(glyphsheetnode != null && glyphsheetnode.HasChildNodes)
								{									
									XmlNode commonnode = glyphsheetnode["common"];
									if(commonnode != null)
									{
										XmlAttribute commonnodeattrib = commonnode.Attributes["lineHeight"];
										// A missing lineHeight defaults to 10. Font-unit values
										// are parsed with the invariant culture, so decimal points
										// in the file parse the same on any device locale.
										lineHeight = commonnodeattrib != null ? float.Parse(commonnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 10;
										// Converts font units to the requested height. For
										// example, newLineHeight 32 with a sheet lineHeight of 64
										// gives scale 0.5. This is only set when a common element
										// exists.
										scale = newLineHeight / lineHeight;
									}
									
									XmlNode charsnode = glyphsheetnode["chars"];								
									if(charsnode != null)
									{
										// Walks the first char element and each sibling after it.
										// Every sibling node becomes a glyph entry, and missing
										// attributes default to id -1 and zero for all the
										// geometry.
										XmlNode charnode = charsnode["char"];
										
										while(charnode != null)
										{
											GBFontCharProperties charproperty = new GBFontCharProperties();
											
											if(charproperty != null)
											{												
												XmlAttribute charnodeattrib = charnode.Attributes["id"];
												// Unlike the other attributes, id is parsed with the
												// current culture. An id of -1 never matches any
												// character in GetCharProperties, so such an entry
												// is never drawn.
												charproperty.id = charnodeattrib != null ? int.Parse(charnodeattrib.Value) : -1;
												charnodeattrib = charnode.Attributes["x"];
												charproperty.sourceRect.x = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												charnodeattrib = charnode.Attributes["y"];
												charproperty.sourceRect.y = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												charnodeattrib = charnode.Attributes["width"];
												charproperty.sourceRect.width = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												charnodeattrib = charnode.Attributes["height"];
												charproperty.sourceRect.height = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												charnodeattrib = charnode.Attributes["xoffset"];
												charproperty.offset.x = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												charnodeattrib = charnode.Attributes["yoffset"];
												charproperty.offset.y = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												charnodeattrib = charnode.Attributes["xadvance"];
												charproperty.advanceX = charnodeattrib != null ? float.Parse(charnodeattrib.Value, System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
												
												charProperties.Add(charproperty);
											}
											
											charnode = charnode.NextSibling;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		public Texture GetTexture()
		{
			return texture;
		}
		
		public void UpdateBounds()
		{
			if(spriteManager != null)
			{
				spriteManager.UpdateBounds();
			}
		}
		
		/// <summary>
		/// Does a linear search that compares each glyph id with the character's UTF-16 code. If
		/// ids are duplicated, the first loaded entry wins. Returns null for an unknown character
		/// or an empty table, and callers skip those characters.
		/// </summary>
		public GBFontCharProperties GetCharProperties(char c)
		{
			if(charProperties != null && charProperties.Count > 0)
			{				
				foreach(GBFontCharProperties charproperties in charProperties)
				{
					if(charproperties.id == c)
					{
						return charproperties;
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Sums the unscaled advanceX of each character, so the result is in font units and callers
		/// must multiply by their scale. Characters missing from the font add nothing. For example,
		/// "ab" with advances 10 and 12 gives 22.
		/// </summary>
		public float GetStringWidth(string s)
		{
			float width = 0.0f;
			
			if(s != null && s.Length > 0)
			{
				GBFontCharProperties properties = null;
				
				for(int i = 0; i < s.Length; i++)
				{
					properties = GetCharProperties(s[i]);
					
					if(properties != null)
					{
						width += properties.advanceX;
					}
				}
			}
			
			return width;
		}
	}
	
	/// <summary>
	/// Holds one instantiated GameObject and one Sprite2 per character, at matching indices in
	/// smGameObjects and smSprites. The pool only grows while text is set. Unused entries are
	/// parked off screen, and DestroyGameObjects is the one place that frees them. The updatePrev
	/// fields store the inputs of the last layout so UpdateGameObjects can return early when
	/// nothing changed.
	/// </summary>
	public class GBText
	{
		private string text = null;
		private GBFont font = null;
		private System.Collections.ArrayList smGameObjects = null;
		private System.Collections.ArrayList smSprites = null;
		private GBControl parentControl = null;		
		public TextAnchor textAnchor = TextAnchor.MiddleCenter;
		public float scale = 1.0f;
		private spriteColourModes colourMode = spriteColourModes.selfSingleColour;
		private Color colourTop = Color.white;
		private Color colourBottom = Color.white;
		private float updatePrevScale = 0.0f;
		private int updatePrevTextLength = 0;
		private bool updatePrevMenuVisible = false;
		private bool updatePrevMenuTextVisible = false;
		private bool updatePrevControlVisible = false;
		private bool updatePrevGameObjectActive = false;
		private Vector2 updatePrevMenuPosition = Vector2.zero;
		private Vector2 updatePrevControlPosition = Vector2.zero;
		private GBFont updatePrevFont = null;
		private float updatePrevControlAlpha = 1.0f;
		private float updatePrevMenuAlpha = 1.0f;
		
		/// <summary>
		/// Init runs before the arguments are stored because it resets font and parentControl to
		/// null.
		/// </summary>
		public GBText(GBFont font, GBControl parentControl)
		{
			Init();
			this.font = font;
			this.parentControl = parentControl;
		}
		
		public string Text
		{	
			get
			{
				return text;
			}
			set
			{
				// Only a non-empty string that differs from the current text rebuilds. Null is
				// ignored entirely, and an empty string is handled by the else branch. Because
				// Init and DestroyGameObjects set text to string.Empty, the Equals call has a
				// non-null receiver.
				if(value != null && value.Length > 0 && text.Equals(value) == false)
				{
					text = value;				
					
					if(smGameObjects == null)
					{
						smGameObjects = new System.Collections.ArrayList(text.Length);
					}					
					if(smSprites == null)
					{
						smSprites = new System.Collections.ArrayList(text.Length);
					}
					
					if(font != null && font.SpriteGameObjectPrefab != null && font.SpriteManager != null && smGameObjects != null && smSprites != null)
					{
						// Instantiates sprites only for indices past the current pool size, so a
						// shorter string reuses existing sprites and leaves the extras to be
						// hidden by UpdateGameObjects. Instantiate resolves to the static Object
						// method reachable through the enclosing MonoBehaviour.
						for(int i = 0; i < text.Length; i++)
						{
							if(i >= smGameObjects.Count)
							{
								GameObject o = Instantiate(font.SpriteGameObjectPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
								if(o != null)
								{
									smGameObjects.Add(o);
									Sprite2 sprite = GBUtils.AddSpriteToSpriteManager(font.SpriteManager, o);
									smSprites.Add(sprite);
									
									// In font top/bottom mode only newly created sprites are
									// coloured here, and the ColourMode re-apply below is skipped
									// for that mode. Reused sprites keep their earlier colours,
									// which is the same gradient unless the mode or font changed.
									if(colourMode == spriteColourModes.textFontTopBottom)
									{
										if(sprite != null)
										{
											if(parentControl != null && parentControl.parentMenu != null)
											{											
												// Keeps the font's RGB but takes alpha from the
												// menu's masterAlpha, so new characters match the
												// menu's current fade.
												sprite.SetColorTopBottom(new Color(font.colourTop.r, font.colourTop.g, font.colourTop.b, parentControl.parentMenu.masterAlpha), new Color(font.colourBottom.r, font.colourBottom.g, font.colourBottom.b, parentControl.parentMenu.masterAlpha));
											}
											else
											{
												sprite.SetColorTopBottom(font.colourTop, font.colourBottom);
											}
										}
									}
									
									o.name = "char";
									o.layer = LayerMask.NameToLayer("GUI");
								}
							}
						}
						
						if(colourMode != spriteColourModes.textFontTopBottom)
						{
							// Re-runs the ColourMode setter on the whole string so every sprite,
							// new or reused, gets the current mode's colours.
							ColourMode = colourMode;
						}
						
						UpdateGameObjects(true);
					}
				}
				else if(value != null && value.Length <= 0)
				{
					// Clearing the text keeps the sprites. With an empty string the layout loop
					// places nothing, so UpdateGameObjects moves every pooled sprite off screen.
					text = value;			
					UpdateGameObjects(true);
				}
			}
		}
		
		public GBControl ParentControl
		{
			get
			{
				return parentControl;
			}
			// Changing the parent forces a full rebuild, because position, alpha and sprite
			// parenting all come from the parent control and its menu.
			set
			{
				parentControl = value;				
				UpdateGameObjects(true);
			}
		}
		
		public spriteColourModes ColourMode
		{
			get
			{
				return colourMode;
			}
			// Stores the mode and, when text and sprites exist, recolours sprites up to the
			// shorter of the text length and pool size. For selfSingleColour none of the branches
			// match, so no colours are pushed here. Each branch substitutes the menu's masterAlpha
			// for alpha when the parent control has a menu.
			set
			{
				colourMode = value;
				
				if(!string.IsNullOrEmpty(text) && font != null && font.SpriteGameObjectPrefab != null && font.SpriteManager != null && smGameObjects != null && smSprites != null)
				{
					bool firstCharacter = true;
					
					Sprite2 sprite = null;
					
					for(int i = 0; i < text.Length; i++)
					{
						if(i >= smSprites.Count)
						{
							break;
						}
						
						sprite = smSprites[i] as Sprite2;
						
						if(sprite != null)
						{
							// Heading mode gives the start colours to the first character and to
							// every character after a space, and the heading colours to the rest.
							// For example, in "New Game", N and G get the start colours, while the
							// space and the other letters get the heading colours.
							if(colourMode == spriteColourModes.textHeadingTopBottom)
							{
								if(firstCharacter)
								{
									if(parentControl != null && parentControl.parentMenu != null)
									{
										sprite.SetColorTopBottom(new Color(fontHeadingStartColourTop.r, fontHeadingStartColourTop.g, fontHeadingStartColourTop.b, parentControl.parentMenu.masterAlpha), new Color(fontHeadingStartColourBottom.r, fontHeadingStartColourBottom.g, fontHeadingStartColourBottom.b, parentControl.parentMenu.masterAlpha));
									}
									else
									{
										sprite.SetColorTopBottom(fontHeadingStartColourTop, fontHeadingStartColourBottom);
									}
								}
								else
								{
									if(parentControl != null && parentControl.parentMenu != null)
									{
										sprite.SetColorTopBottom(new Color(fontHeadingColourTop.r, fontHeadingColourTop.g, fontHeadingColourTop.b, parentControl.parentMenu.masterAlpha), new Color(fontHeadingColourBottom.r, fontHeadingColourBottom.g, fontHeadingColourBottom.b, parentControl.parentMenu.masterAlpha));
									}
									else
									{
										sprite.SetColorTopBottom(fontHeadingColourTop, fontHeadingColourBottom);
									}
								}
								
								if(text[i] == ' ')
								{
									firstCharacter = true;
								}
								else
								{
									firstCharacter = false;
								}
							}
							else if(colourMode == spriteColourModes.textFontTopBottom)
							{
								if(sprite != null)
								{
									if(parentControl != null && parentControl.parentMenu != null)
									{
										sprite.SetColorTopBottom(new Color(font.colourTop.r, font.colourTop.g, font.colourTop.b, parentControl.parentMenu.masterAlpha), new Color(font.colourBottom.r, font.colourBottom.g, font.colourBottom.b, parentControl.parentMenu.masterAlpha));
									}
									else
									{
										sprite.SetColorTopBottom(font.colourTop, font.colourBottom);
									}
								}
							}
							else if(colourMode == spriteColourModes.textSpinnerHeadingTopBottom)
							{
								if(parentControl != null && parentControl.parentMenu != null)
								{
									sprite.SetColorTopBottom(new Color(fontSpinnerHeadingTop.r, fontSpinnerHeadingTop.g, fontSpinnerHeadingTop.b, parentControl.parentMenu.masterAlpha), new Color(fontSpinnerHeadingBottom.r, fontSpinnerHeadingBottom.g, fontSpinnerHeadingBottom.b, parentControl.parentMenu.masterAlpha));
								}
								else
								{
									sprite.SetColorTopBottom(fontSpinnerHeadingTop, fontSpinnerHeadingBottom);
								}
							}
							else if(colourMode == spriteColourModes.textSelfTopBottomColour)
							{
								if(parentControl != null && parentControl.parentMenu != null)
								{
									sprite.SetColorTopBottom(new Color(colourTop.r, colourTop.g, colourTop.b, parentControl.parentMenu.masterAlpha), new Color(colourBottom.r, colourBottom.g, colourBottom.b, parentControl.parentMenu.masterAlpha));
								}
								else
								{
									sprite.SetColorTopBottom(colourTop, colourBottom);
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Resets every field, including font and parentControl, and sets text to empty rather than
		/// null so the Text setter's Equals call and UpdateGameObjects' length checks work.
		/// </summary>
		private void Init()
		{
			parentControl = null;
			
			text = string.Empty;
			font = null;
			
			smGameObjects = null;
			smSprites = null;
			
			textAnchor = TextAnchor.MiddleCenter;
			scale = 1.0f;
			colourMode = spriteColourModes.selfSingleColour;
			colourTop = Color.white;
			colourBottom = Color.white;
			
			updatePrevScale = 0.0f;
			updatePrevTextLength = 0;
			updatePrevMenuVisible = false;
			updatePrevMenuTextVisible = false;
			updatePrevControlVisible = false;
			updatePrevGameObjectActive = false;
			updatePrevMenuPosition = Vector2.zero;
			updatePrevControlPosition = Vector2.zero;
			updatePrevFont = null;
			updatePrevControlAlpha = 1.0f;
			updatePrevMenuAlpha = 1.0f;
		}
		
		/// <summary>
		/// After CleanUp the object has no font or parent, so SetFont and ParentControl must be set
		/// again before text will show.
		/// </summary>
		public void CleanUp()
		{
			DestroyGameObjects();
			Init();
		}
		
		/// <summary>
		/// Detaches each sprite from the font's sprite manager before clearing it, then destroys
		/// the GameObjects. Both lists are set to null so the next Text assignment builds a new
		/// pool. The text is set to empty, so assigning the same string again still counts as a
		/// change.
		/// </summary>
		public void DestroyGameObjects()
		{
			if(smSprites != null)
			{
				if(smSprites.Count > 0)
				{
					int spriteCount = 0;
					
					foreach(Sprite2 sprite in smSprites)
					{
						if(sprite != null)
						{
							if(font != null && font.SpriteManager != null)
							{
								font.SpriteManager.RemoveSprite(sprite);
							}
							
							sprite.Clear();
							spriteCount++;
						}
					}
				}
				
				smSprites.Clear();
				smSprites = null;
			}
			
			if(smGameObjects != null)
			{
				if(smGameObjects.Count > 0)
				{
					foreach(GameObject o in smGameObjects)
					{
						Destroy(o as GameObject);
					}
				}
				
				smGameObjects.Clear();
				smGameObjects = null;
			}
			
			text = string.Empty;
		}
		
		public GBFont GetFont()
		{
			return font;
		}
		
		/// <summary>
		/// Only swaps the reference. Existing sprites keep their old size and UVs until the next
		/// UpdateGameObjects, which sees that updatePrevFont differs and rebuilds.
		/// </summary>
		public void SetFont(GBFont font)
		{
			this.font = font;
		}
		
		/// <summary>
		/// Stores the gradient and switches to textSelfTopBottomColour through the ColourMode
		/// setter, which pushes the colours to the existing sprites immediately.
		/// </summary>
		public void SetColourTopBottom(Color t, Color b)
		{
			colourTop = t;
			colourBottom = b;
			ColourMode = spriteColourModes.textSelfTopBottomColour;
		}
		
		/// <summary>
		/// Lays out the character sprites under the parent control. It returns without doing
		/// anything when the pool, font, GUI manager, parent or menu is missing, or when no cached
		/// input has changed. Passing true forces sizes, UVs and alpha to be applied again.
		/// </summary>
		public void UpdateGameObjects(bool buildString)
		{
			if(smGameObjects == null || smGameObjects.Count <= 0 || text == null || font == null || font.GuiManager == null || parentControl == null || parentControl.parentMenu == null)
			{
				return;
			}
			
			// Combines the font's file-to-target scale, this text's scale and the GUI draw scale.
			// For example, 0.5 × 1 × 2 gives 1.0 screen units per font unit.
			float adjustedScale = font.scale * scale * font.GuiManager.GuiDrawScale;
			
			if(updatePrevFont != font)
			{
				buildString = true;
			}
			
			bool refreshText = false;
			
			// Any difference from the previous call triggers a layout: text length, visibility of
			// the menu, its text or the control, the positions of the menu or control, the font,
			// alpha, scale, or the active state of the control's GameObject.
			if(buildString || updatePrevScale != adjustedScale ||
			   updatePrevTextLength != text.Length ||
			   updatePrevMenuVisible != parentControl.parentMenu.IsVisible ||
			   updatePrevMenuTextVisible != parentControl.parentMenu.IsTextVisible ||
			   updatePrevControlVisible != parentControl.IsVisible ||
			   updatePrevMenuPosition.x != parentControl.parentMenu.rect.x || updatePrevMenuPosition.y != parentControl.parentMenu.rect.y ||
			   updatePrevControlPosition.x != parentControl.rect.x || updatePrevControlPosition.y != parentControl.rect.y ||
			   updatePrevFont != font ||
			   updatePrevMenuAlpha != parentControl.parentMenu.masterAlpha ||
			   updatePrevControlAlpha != parentControl.alpha ||
			   (parentControl.SmGameObject != null && updatePrevGameObjectActive != parentControl.SmGameObject.activeInHierarchy))
			{
				refreshText = true;
			}
			
			if(refreshText == false)
			{
				return;
			}
			
			bool spritesUpdated = false;
			
			float sortDepth = font.SortDepth;
			
			// Update game objects
			spritesUpdated = false;			
			int i = 0;
			if(font.GetTexture() != null)
			{
				// Width in screen units, used for centring and right alignment. Characters missing
				// from the font add no width.
				float totalStringWidth = font.GetStringWidth(text) * adjustedScale;
				
				Vector3 position;
				// Chooses the pen start from the anchor. A larger y is lower within the control
				// rect, so Lower anchors subtract the scaled line height from the bottom edge. For
				// example, with rect x 100 and width 200 and a scaled string width 50,
				// MiddleCenter starts at x 175. Anchors not listed, such as LowerRight, use the
				// final branch.
				if(textAnchor == TextAnchor.MiddleCenter)
				{
					position = new Vector3(parentControl.rect.x + parentControl.rect.width / 2.0f - totalStringWidth / 2.0f, parentControl.rect.y + parentControl.rect.height / 2.0f - font.LineHeight * adjustedScale / 2.0f + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.UpperCenter)
				{
					position = new Vector3(parentControl.rect.x + parentControl.rect.width / 2.0f - totalStringWidth / 2.0f, parentControl.rect.y + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.UpperRight)
				{
					position = new Vector3(parentControl.rect.x + parentControl.rect.width - totalStringWidth, parentControl.rect.y + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.UpperLeft)
				{
					position = new Vector3(parentControl.rect.x, parentControl.rect.y + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.MiddleLeft)
				{
					position = new Vector3(parentControl.rect.x, parentControl.rect.y + parentControl.rect.height / 2.0f - font.LineHeight * adjustedScale / 2.0f + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.MiddleRight)
				{
					position = new Vector3(parentControl.rect.x + parentControl.rect.width - totalStringWidth, parentControl.rect.y + parentControl.rect.height / 2.0f - font.LineHeight * adjustedScale / 2.0f + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.LowerLeft)
				{
					position = new Vector3(parentControl.rect.x, parentControl.rect.y + parentControl.rect.height - font.LineHeight * adjustedScale + parentControl.TextOffsetY, sortDepth);
				}
				else if(textAnchor == TextAnchor.LowerCenter)
				{
					position = new Vector3(parentControl.rect.x + parentControl.rect.width / 2.0f - totalStringWidth / 2.0f, parentControl.rect.y + parentControl.rect.height - font.LineHeight * adjustedScale + parentControl.TextOffsetY, sortDepth);
				}
				else
				{
					position = new Vector3(parentControl.rect.x + parentControl.rect.width - totalStringWidth, parentControl.rect.y + parentControl.rect.height - font.LineHeight * adjustedScale + parentControl.TextOffsetY, sortDepth);
				}
				
				Vector3 newSpritePosition;
				newSpritePosition.z = position.z;
				
				i = 0;
				// The pool index i only advances for characters that exist in the font, so sprites
				// are packed with no gaps for unknown characters, while l walks the string.
				for(int l = 0; l < text.Length; l++)
				{
					GBFontCharProperties properties = font.GetCharProperties(text[l]);
					
					if(properties != null)
					{
						// The sprite's position is its centre: the pen position plus half the
						// glyph size plus the glyph offset, all scaled.
						newSpritePosition.x = position.x + (properties.sourceRect.width / 2.0f + properties.offset.x) * adjustedScale;
						newSpritePosition.y = position.y + (properties.sourceRect.height / 2.0f + properties.offset.y) * adjustedScale;
						
						if(i < smGameObjects.Count && i < smSprites.Count)
						{
							GameObject spriteGameObject = smGameObjects[i] as GameObject;
							Sprite2 sprite = smSprites[i] as Sprite2;
							
							if(spriteGameObject != null && sprite != null)
							{
								// When building, or when the menu's alpha changed, the menu's
								// masterAlpha is applied. The control's own alpha is only applied
								// when the menu alpha is unchanged and the control's alpha
								// changed.
								if(buildString || updatePrevMenuAlpha != parentControl.parentMenu.masterAlpha)
								{
									if(colourMode == spriteColourModes.selfSingleColour)
									{
										sprite.SetColorAlpha(parentControl.parentMenu.masterAlpha);
									}
									else
									{
										sprite.SetColorTopBottomAlpha(parentControl.parentMenu.masterAlpha, parentControl.parentMenu.masterAlpha);
									}		
								}
								else if(buildString || updatePrevControlAlpha != parentControl.alpha)
								{
									if(colourMode == spriteColourModes.selfSingleColour)
									{
										sprite.SetColorAlpha(parentControl.alpha);
									}
									else
									{
										sprite.SetColorTopBottomAlpha(parentControl.alpha, parentControl.alpha);
									}		
								}
								
								// Parents a sprite to the control's GameObject only while the
								// sprite has no parent, so it is attached once and later moves of
								// the control carry it along.
								if(spriteGameObject.transform.parent == null && parentControl != null && parentControl.SmGameObject != null)
								{
									spritesUpdated = true;
									
									if(spriteGameObject.transform.parent != parentControl.SmGameObject.transform)
									{
										spriteGameObject.transform.parent = parentControl.SmGameObject.transform;
									}
								}
								
								if(buildString || updatePrevScale != adjustedScale)
								{
									spritesUpdated = true;
									sprite.SetSizeXY(properties.sourceRect.width * adjustedScale, properties.sourceRect.height * adjustedScale);
								}
								
								if(buildString || updatePrevFont != font)
								{
									spritesUpdated = true;
									// Converts the glyph's pixel rectangle to UVs. The height is
									// negative and lowerLeftUV.y is 1 - y/height because sheet y
									// is measured from the top. For example, a glyph at y 0 with
									// height 32 on a 256-pixel texture gives lowerLeftUV.y 1 and a
									// UV height of -0.125.
									sprite.uvDimensions = new Vector2(properties.sourceRect.width / font.GetTexture().width, -(properties.sourceRect.height / font.GetTexture().height));
									sprite.lowerLeftUV = new Vector2(properties.sourceRect.x / font.GetTexture().width, 1.0f - (properties.sourceRect.y / font.GetTexture().height));
								}
								
								// Hidden text is parked far off screen instead of being
								// deactivated, so the sprites stay in the sprite manager.
								if(spriteGameObject.activeInHierarchy == false || parentControl.parentMenu.IsVisible == false || parentControl.IsVisible == false || parentControl.parentMenu.IsTextVisible == false || (parentControl.SmGameObject != null && parentControl.SmGameObject.activeInHierarchy == false))
								{
									newSpritePosition.x = Screen.width + 10000.0f;
									newSpritePosition.y = Screen.height + 10000.0f;
								}
								
								if(spriteGameObject.transform.position != newSpritePosition)
								{
									spritesUpdated = true;
									spriteGameObject.transform.position = newSpritePosition;
								}
							}
							
							i++;
						}
						
						position.x += properties.advanceX * adjustedScale;
					}
				}
			}
			
			// Records this layout's inputs so later calls can return early. The previous values
			// are only updated after a real layout.
			updatePrevTextLength = text.Length;
			updatePrevMenuVisible = parentControl.parentMenu.IsVisible;
			updatePrevMenuTextVisible = parentControl.parentMenu.IsTextVisible;
			updatePrevControlVisible = parentControl.IsVisible;
			if(parentControl.SmGameObject != null)
			{
				updatePrevGameObjectActive = parentControl.SmGameObject.activeInHierarchy;
			}
			updatePrevScale = adjustedScale;
			updatePrevMenuPosition.x = parentControl.parentMenu.rect.x;
			updatePrevMenuPosition.y = parentControl.parentMenu.rect.y;
			updatePrevControlPosition.x = parentControl.rect.x;
			updatePrevControlPosition.y = parentControl.rect.y;
			updatePrevFont = font;
			updatePrevMenuAlpha = parentControl.parentMenu.masterAlpha;
			updatePrevControlAlpha = parentControl.alpha;
			
			// Parks every pooled sprite past the last one used, such as leftovers from a longer
			// earlier string, so it is not drawn.
			for(int k = i; k < smGameObjects.Count; k++)
			{
				GameObject o = smGameObjects[k] as GameObject;
				if(o != null)
				{
					spritesUpdated = true;
					o.transform.position = new Vector3(Screen.width + 10000.0f, Screen.height + 10000.0f, o.transform.position.z);
				}
			}
			
			// Refreshes the font sprite manager's bounds only when something was reparented,
			// resized, re-UVed or moved.
			if(spritesUpdated)
			{
				font.UpdateBounds();
			}
		}
	}
	
	public partial class GBControl
	{
		/// <summary>
		/// Holds the sprite manager this control's image sprite lives in. The setter moves smSprite
		/// between managers.
		/// </summary>
		private LinkedSpriteManager sharedSpriteManager = null;
		private GameObject smGameObject = null;
		private Sprite2 smSprite = null;		
		private float gameObjectAngle = 0.0f;
		private int gameObjectAnimationIndex = 0;
		private int gameObjectFrameIndex = 0;
		private Vector3 gameObjectPosition = Vector3.zero;
		private Vector2 gameObjectScale = Vector2.one;
		
		protected GBControl parentControl = null;
		public GBMenu parentMenu = null;
		
		public types type = types.button;
		public states state = 0;
		
		public Rect rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		
		private bool useHotSpot = false;
		private Rect hotspot;
		
		public controlCallback callback = null;
		public int callbackParameter1 = -1;
		public int callbackParameter2 = -1;
		
		public AudioSource clickSfx = null;
		
		protected bool isActive;
		protected bool isVisible;
		
		// Text
		private GBFont font = null;
		/// <summary>
		/// Created on the first Text assignment with the control's font. It stays null for controls
		/// that never get text.
		/// </summary>
		private GBText text = null;
		private string textID = string.Empty;
		private float textOffsetY = 0.0f;
		
		// Image
		public GBAnimaManager animaManager = null;
		public spriteColourModes colourMode = spriteColourModes.selfSingleColour;
		private Color colour = Color.white;
		private Color colourTop = Color.white;
		private Color colourBottom = Color.white;
		private bool updatePrevActiveText;
		private bool updatePrevMenuTextVisible;
		public bool flipH = false;
		public bool flipV = false;
		private bool updatePrevFlipH = false;
		private bool updatePrevFlipV = false;		
		private float updatePrevAlpha = 1.0f;
		private float updatePrevMenuAlpha = 1.0f;
		private Vector2 updatePrevSourceRectOffset = Vector2.zero;
		private Rect updatePrevRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		private float updatePrevTextOffsetY = 0.0f;
		
		// Transform
		public Vector2 scale = new Vector2(1.0f, 1.0f);
		/// <summary>
		/// An untyped list, so callers must know and cast its element type.
		/// </summary>
		public System.Collections.ArrayList languageTextScale = null;
		public float angle = 0.0f;
		public float sortDepth = 0.0f;
		public bool useSpriteManager = false;
		public imageScaleModes imageScaleMode = imageScaleModes.stretch;
		
		// Alpha Animation		
		public float alpha = 1.0f;
		public float animateAlphaTime = 0.0f;
		public float animateAlphaTimeMax = 100.0f;
		public float pulseAlphaDirection = 1.0f;
		public float pulseAlphaTime = 0.0f;
		public float pulseAlphaTimeMax = 100.0f;
		/// <summary>
		/// Both pulse limits default to 100, the same as the time maxima.
		/// </summary>
		public float pulseAlphaMin = 100.0f;
		public float pulseAlphaMax = 100.0f;
		public float savePulseAlphaDirection = 1.0f;
		
		// UV Animation
		public bool animateUVs = false;
		public Vector2 animateUVsDirection = new Vector2(0.0f, 0.0f);
		public float animateUVsSpeed = 0.0f;
		public Vector2 animateUVsOffset = new Vector2(0.0f, 0.0f);
		
		// Menu system auto control linking
		public int cursorIndex = 0;
		public int cursorIndexUp = 0;
		public int cursorIndexUp2 = 0;
		public int cursorIndexDown = 0;
		public int cursorIndexDown2 = 0;		
		public int cursorIndexLeft = 0;
		public int cursorIndexLeft2 = 0;
		public int cursorIndexRight = 0;
		public int cursorIndexRight2 = 0;
		public float cursorOffsetY = 0.0f;
		public float cursorOffsetLeft = 0.0f;
		public float cursorOffsetRight = 0.0f;
		public bool cursorFlip = false;
		
		// Child controls
		public bool sharePosWithNext = false;
		public System.Collections.ArrayList childControls = null;
		
		// Keyboard
		public GBInputKey.keyCodes[] keyPressCode = new GBInputKey.keyCodes[3];
		public bool[] keyPressFocus = new bool[3];
		
		public GBControl()
		{
			Init(false);
		}
		
		public LinkedSpriteManager SharedSpriteManager
		{
			get
			{
				return sharedSpriteManager;
			}
			// Removes and clears the current sprite from the old manager before adding a new
			// sprite for smGameObject to the new one. Assigning the same manager therefore
			// recreates the sprite.
			set
			{
				if(sharedSpriteManager != null && smSprite != null)
				{
					sharedSpriteManager.RemoveSprite(smSprite);
				}
				
				if(smSprite != null)
				{
					smSprite.Clear();
					smSprite.manager = null;
					smSprite = null;	
				}
				
				sharedSpriteManager = value;				
				smSprite = GBUtils.AddSpriteToSpriteManager(sharedSpriteManager, smGameObject);
			}
		}
		
		public GameObject SmGameObject
		{
			get
			{
				return smGameObject;
			}
		}
		
		public Rect Hotspot
		{
			get
			{
				return hotspot;
			}
			// Assigning a hotspot also turns on useHotSpot, and nothing in this setter turns it
			// off again.
			set
			{
				hotspot = value;
				useHotSpot = true;
			}
		}
		
		public bool IsActive
		{
			get
			{
				// A control counts as active only when both its own flag and its menu are active.
				// Without a menu, its own flag decides.
				if(parentMenu != null)
				{
					if(parentMenu.IsActive && isActive)
						return true;
					else
						return false;
				}
				else
					return isActive;
			}
			set
			{
				isActive = value;
			}
		}
		
		public bool IsVisible
		{
			get
			{
				if(parentMenu != null)
				{
					if(parentMenu.IsVisible && isVisible)
						return true;
					else
						return false;
				}
				else
					return isVisible;
			}
			set
			{
				// Visibility changes go through Show, while the getter, like IsActive, combines
				// the control's flag with the menu's visibility.
				Show(value);
			}
		}
		
		public string Text
		{
			get
			{
				if(text != null)
				{
					return text.Text;
				}
				
				// Returns empty rather than null when no GBText exists yet.
				return string.Empty;
			}
			set
			{
				if(text == null)
				{
					// Lazily creates the GBText with the control's current font, so the font must
					// be set before the first text assignment or the text is drawn with no font.
					text = new GBText(font, this);
				}
				
				if(text != null)
				{
					text.Text = value;
				}
			}
		}
		
		public string TextID
		{
			get
			{
				return textID;
			}
			set
			{
				textID = value;
			}
		}
		
		public float TextOffsetY
		{
			get
			{
				return textOffsetY;
			}
			set
			{
				textOffsetY = value;
			}
		}
		
		public Color Colour
		{
			get
			{
				return colour;
			}
			set
			{
				// When the control belongs to a menu, the given alpha is dropped and the menu's
				// masterAlpha at the time of the call is stored instead. The top and bottom
				// setters below do the same.
				if(parentMenu != null)
				{
					colour = new Color(value.r, value.g, value.b, parentMenu.masterAlpha);
				}
				else
				{
					colour = value;
				}
			}
		}
		
		public Color ColourTop
		{
			get
			{
				return colourTop;
			}
			set
			{
				if(parentMenu != null)
				{
					colourTop = new Color(value.r, value.g, value.b, parentMenu.masterAlpha);
				}
				else
				{
					colourTop = value;
				}
			}
		}
		
		public Color ColourBottom
		{
			get
			{
				return colourBottom;
			}
			set
			{
				if(parentMenu != null)
				{
					colourBottom = new Color(value.r, value.g, value.b, parentMenu.masterAlpha);
				}
				else
				{
					colourBottom = value;
				}
			}
		}
		
		public GBControl ParentControl
		{
			get
			{
				return parentControl;
			}
			set
			{
				// Detaches from the old parent before attaching to the new one, so a control is in
				// only one parent's child list. Assigning the same parent removes it and adds it
				// again, and null just detaches.
				if(parentControl != null)
				{
					parentControl.RemoveChild(this);
				}
				
				parentControl = value;
				
				if(parentControl != null)
				{
					parentControl.AddChild(this);
				}
			}
		}
	}
}
