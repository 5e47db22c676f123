/*
 * Type id with a draw flag. The constructor maps a null id to an empty string and defaults Draw to
 * true.
 */
namespace _draviTix.Models.NAS
{
    public struct NASType
    {
        public NASType(string id, bool draw = true)
        {
            Id = id ?? "";
            Draw = draw;
        }

        public string Id { get; set; }
        public bool Draw { get; set; }
    }
}
