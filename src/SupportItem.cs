/*
 * What TheWeaponManager.GetSupport gives: the support's data asset.
 */
public class SupportItem
{
    public SupportData _supportData;

    public SupportItem(SupportData _data)
    {
        _supportData = _data;
    }
}
