
namespace ZenlaDex.Pacs.ImageDisplay
{


}
