using Beebyte.Obfuscator;
using System.Xml.Serialization;
using UnityEngine;

public class SubtitleInfo : MonoBehaviour
{ 
		public MediaPlayerCtrl mediaCtrl;
		public GameObject label;
		public UILocalize localizeComp;
		public float startTime, endTime, offsetTime;
		private float currentTime;

		void Start () {
				// Offsets are applied once at start so all cues shift together with the video.
				startTime += offsetTime;
				endTime += offsetTime;
		}
	
		void Update (){
				// Seek position is divided by 1000, so times are in seconds.
				this.currentTime = mediaCtrl.GetSeekPosition () / 1000;

				if (this.currentTime > this.startTime && !this.label.activeSelf) {
						this.label.SetActive (true);
				}

				// Checked after the show test, so a cue with end before start never stays visible.
				if (this.currentTime > this.endTime && this.label.activeSelf) {
						this.label.SetActive (false);
				}
		}
}
