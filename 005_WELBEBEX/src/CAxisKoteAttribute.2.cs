/*
 * Block attribute that, after base construction, points its inherited defaults store at a fixed
 * axis-kote key path.
 */
namespace WELBEBEX
{
  public class CAxisKoteAttribute : BlockAttribute
  {
    public CAxisKoteAttribute(string strRegString, string strText, int iType) : base(strRegString, strText, iType)
    {
      _Defaults.Key = @"Software\talnorio\AxisKote";
    }
  }
}
