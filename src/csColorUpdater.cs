/*
 * Pushes one RGBA value, held in the public r, g, b and a fields, to NGUI sprites, textures,
 * labels, widgets, panels and materials, each given as a single reference or a list. Awake records
 * the starting values and fills empty single references from components on the same GameObject.
 * Update writes only when a field differs from that record, and writes nothing while
 * IsTweenAnimation is set. updateAlpha sets alpha alone and leaves r, g, b and a unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class csColorUpdater : MonoBehaviour {

	[SerializeField] UIPanel 	_panel;
	[SerializeField] UISprite	_sprite;
	[SerializeField] UITexture	_texture;
	[SerializeField] UILabel	_label;
	[SerializeField] UIWidget	_widget;
	[SerializeField] Material 	_material;
	
	[SerializeField] List<UIPanel> 		_panels;
	[SerializeField] List<UISprite> 	_sprites;
	[SerializeField] List<UITexture> 	_textures;
	[SerializeField] List<UILabel> 		_labels;
	[SerializeField] List<UIWidget> 	_widgets;
	[SerializeField] List<Material> 	_materials;
	
	/// <summary>
	/// When true, Update still records new values but writes none, so a change made meanwhile is
	/// not applied later unless the values change again.
	/// </summary>
	bool _isTweenAnimation;
	public bool IsTweenAnimation {
		set { _isTweenAnimation = value; }
		get { return _isTweenAnimation; }
	}
	
	public float r = 1f;
	public float g = 1f;
	public float b = 1f;
	public float a = 1f;
	
	float _oriR = 1f;
	float _oriG = 1f;
	float _oriB = 1f;
	float _oriA = 1f;

	// Use this for initialization
	void Awake () {
		// Snapshot so the first Update does nothing unless r, g, b or a differ from their starting
		// values.
		_oriR = r;
		_oriG = g;
		_oriB = b;
		_oriA = a;

		// Only the single references are filled from this GameObject; lists stay as set in the
		// inspector.
		if( _sprite == null)
			_sprite = gameObject.GetComponent<UISprite>();
		
		if( _texture == null)
			_texture = gameObject.GetComponent<UITexture>();
		
		if( _label == null)
			_label = gameObject.GetComponent<UILabel>();

		if( _panel == null)
			_panel = gameObject.GetComponent<UIPanel>();

		if( _widget == null)
			_widget = gameObject.GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () {
		// Exact float comparison: any change, however small, triggers a write to every target.
		if( _oriR == r && _oriG == g && _oriB == b && _oriA == a) {
			return;
		}
		
		_oriR = r;
		_oriG = g;
		_oriB = b;
		_oriA = a;
		
		if(!_isTweenAnimation) {
			if(_sprite != null) {
				_sprite.color = new Color(r,g,b,a);
			}
			
			if(_sprites != null) {
				foreach(UISprite sprite in _sprites) {
					sprite.color = new Color(r,g,b,a);
				}
			}
			
			if(_texture != null) {
				_texture.color = new Color(r,g,b,a);
			}
			
			if(_textures != null) {
				foreach(UITexture texture in _textures) {
					texture.color = new Color(r,g,b,a);
				}
			}
			
			if(_label != null) {
				_label.color = new Color(r,g,b,a);
			}
				
			if(_labels != null) {
				foreach(UILabel label in _labels) {
					label.color = new Color(r,g,b,a);
				}
			}

			if(_widget != null) {
				_widget.color = new Color(r,g,b,a);
			}
				
			if(_widgets != null) {
				foreach(UIWidget widget in _widgets) {
					widget.color = new Color(r,g,b,a);
				}
			}

			// Panels take only the alpha, not the RGB.
			if(_panel != null) {
				_panel.alpha = a;
			}
			
			if(_panels != null) {
				foreach(UIPanel panel in _panels) {
					panel.alpha = a;
				}
			}
			
			if(_material != null) {
				_material.color = new Color(r,g,b,a);
			}

			if(_materials != null) {
				foreach(Material m in _materials) {
					m.color = new Color(r,g,b,a);
				}
			}
		}
	}
	
	public void updateAlpha(float val) {
		// Each list here is written only when its matching single reference is set, and takes that
		// reference's RGB with the new alpha: if _sprite is (1,0,0,1) and val is 0.5, every entry
		// in _sprites becomes (1,0,0,0.5).
		if(_sprite != null) {
			Color newColor = _sprite.color;
			newColor.a = val;
			_sprite.color = newColor;
			
			if(_sprites != null) {
				foreach(UISprite sprite in _sprites) {
					sprite.color = newColor;
				}
			}
		}
		
		if(_texture != null) {
			Color newColor = _texture.color;
			newColor.a = val;
			_texture.color = newColor;
			
			if(_textures != null) {
				foreach(UITexture texture in _textures) {
					texture.color = newColor;
				}
			}
		}
		
		if(_label != null) {
			Color newColor = _label.color;
			newColor.a = val;
			_label.color = newColor;
				
			if(_labels != null) {
				foreach(UILabel label in _labels) {
					label.color = newColor;
				}
			}
		}

		if(_widget != null) {
			Color newColor = _widget.color;
			newColor.a = val;
			_widget.color = newColor;
				
			if(_widgets != null) {
				foreach(UIWidget widget in _widgets) {
					widget.color = newColor;
				}
			}
		}

		if(_panel != null) {
			_panel.alpha = val;
		}
			
		if(_panels != null) {
			foreach(UIPanel panel in _panels) {
				panel.alpha = val;
			}
		}
		
		if(_material != null) {
			Color newColor = _material.color;
			newColor.a = val;
			_material.color = newColor;

			if(_materials != null) {
				foreach(Material m in _materials) {
					m.color = newColor;
				}
			}
		}
	}
}
