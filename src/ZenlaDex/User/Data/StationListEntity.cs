/*
 * Wraps a StationListData instance preset with a fixed data set name and US English locale.
 */
namespace ZenlaDex.User.Data
{
  using System.Globalization;

  public class StationListEntity
  {
    public StationListData StationListData;

    public StationListEntity()
    {
      StationListData = new StationListData
      {
        DataSetName = "StationListData",
        Locale = new CultureInfo("en-US")
      };
    }
  }
}
