/// <summary>
/// LandeLor.Game.SoundManager under the global name that Enemy.cs uses
/// (global::SoundManager.eSoundID): its nested eSoundID is the same type, so both names give the
/// same sound ids to GameManager.SoundManager.
/// </summary>
public class SoundManager : LandeLor.Game.SoundManager
{
}
