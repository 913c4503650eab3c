// Stand-in for the Admob configuration type held in the game's config: empty, as no ad settings are read.
[System.Serializable]
public class Admob
{
}
