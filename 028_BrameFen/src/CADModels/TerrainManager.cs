/*
 * Has no fields or behavior; its only member is an empty constructor.
 */
namespace BrameFen.CADModels
{
   public  class TerrainManager
   {
      public TerrainManager()
      {
      }
   }
}
