/*
 * Keeps a label equal to the session soulgem stat by polling it each physics step, and pulses the
 * sprite larger and back whenever the value changes. Disabling resets the label and score to 0, so
 * a nonzero stat pulses again after re-enabling.
 */
using UnityEngine;

public class SoulsLabel : MonoBehaviour {
	public GameObject _sprite;
	public GameObject gemGlow;
	public float _spriteScaleFactor = 1.1f;
	public float _spriteAlphaFactorMax = 1.0f;
	public float _spriteAlphaFactorMin = 0.5f;
	public float _alphaTweenTime = 0.05f;
	
	int newScore;
	int score;
	UILabel _label;
	
	Vector3 _spriteScaleNormal;
	Vector3 _spriteScaleLarge;
	
	void Start () {
		_label = GetComponent<UILabel>();
		_spriteScaleNormal = _sprite.transform.localScale;
		_spriteScaleLarge = _spriteScaleNormal * _spriteScaleFactor;
		
		_label.text = "0";
		score = 0;
	}
	
	void FixedUpdate () {
		newScore = StatsManager.GetStat("Soulgems-SESSION");
		
		if(newScore != score) {
			score = newScore;
			_label.text = newScore.ToString();
			
			// Restore runs when this 0.05 s grow finishes and shrinks back over 0.1 s.
			LeanTween.scale(_sprite,_spriteScaleLarge,0.05f).setOnComplete(Restore);
		}
	}
	
	void Restore () {
		LeanTween.scale(_sprite,_spriteScaleNormal,0.1f);
	}
	
	void OnDisable() {
		_label.text = "0";
		score = 0;
	}
}
