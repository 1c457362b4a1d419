/*
 * The saved count of one support: how many the player owns.
 */
[System.Serializable]
public class DataSupport
{
    public TheEnumManager.SUPPORT eSupport;
    public int iValue;
}
