/*
 * Describes a support item whose current value lives in the player's save data; SetValue writes it
 * and saves immediately, and GetCurrentValue reads it back.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New support")]
public class SupportData : ScriptableObject{
	public TheEnumManager.SUPPORT eSupport;

	public Sprite sprIcon;
	public string strName;
	public string strContent;
	
	public float fProccessTime;

	public int iDefaultValue = 2;
	public int iPrice;


	public int GetCurrentValue(){
		return TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(eSupport).iValue;
	}

	public void SetValue( int _value ){
		TheDataManager.Instance.THE_DATA_PLAYER.SetSupport(eSupport, _value);
		TheDataManager.Instance.SaveDataPlayer();
	}
}
