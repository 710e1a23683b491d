/*
 * Holds one skill's name, its start and current values and its affinity count.
 */
namespace WOMapper
{
    class Skill
    {
        public string Name { get; set; }
        public double Start { get; set; }
        public double Current { get; set; }
        public int Affinities { get; set; }
    }
}
