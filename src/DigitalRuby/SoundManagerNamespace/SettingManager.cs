/*
 * Settings panel that stores the effect, bgm and touch values in PlayerPrefs. Start loads the
 * stored values into the controls and applies the volumes. Effect and bgm default to 1 (on) and
 * touch to 0.5. Each control handler saves its value at once. The touch value is read in
 * PlayerTouchController.Start, so a change takes effect the next time that component starts.
 */
using UnityEngine;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine.UI;

namespace DigitalRuby.SoundManagerNamespace {
public class SettingManager : MonoBehaviour {
	public Toggle Effects;
	public Toggle BgmEffects;
	public Slider Slider;
	// Use this for initialization
	void Start () {
		Effects.isOn = PlayerPrefs.GetInt("effect",1)==1?true:false;
		BgmEffects.isOn = PlayerPrefs.GetInt("bgm",1)==1?true:false;
		Slider.value =PlayerPrefs.GetFloat("touch",0.5f);
		// Volumes are all-or-nothing: 1 when on, 0 when off.
		SoundManager.SoundVolume =Effects.isOn?1:0;
		SoundManager.MusicVolume =BgmEffects.isOn?1:0;
	}
	
	public void Close(){
		Debug.Log("Close");
		this.gameObject.SetActive(false);
	}
	
	public void Effect(){
		PlayerPrefs.SetInt("effect",Effects.isOn?1:0);
		SoundManager.SoundVolume =Effects.isOn?1:0;
		Debug.Log("effect->"+Effects.isOn);
	}
	
	public void Bgm(){
		
		PlayerPrefs.SetInt("bgm",BgmEffects.isOn?1:0);
		SoundManager.MusicVolume =BgmEffects.isOn?1:0;
		Debug.Log("bgm->"+BgmEffects.isOn);
		
		// Music is restarted or stopped through the main camera, as well as changing the volume.
		if(BgmEffects.isOn){
			Camera.main.SendMessage("PlayMusic",SoundManager.BgmInrto);
		}else{
			Camera.main.SendMessage("StopMusic",SoundManager.BgmInrto);
		}
	}
	
	public void TouchSensitivity(){
		
		PlayerPrefs.SetFloat("touch",Slider.value);
		Debug.Log("Slider->"+Slider.value);
	}
}
}
