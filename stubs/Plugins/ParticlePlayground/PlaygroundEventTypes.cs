// Stand-in for the Particle Playground plug-in's event payloads, named by the delegates in
// PlaygroundEnums.cs. The app never reads them, so they carry no members.
namespace ParticlePlayground
{
    /// <summary>A particle passed to event listeners.</summary>
    public class PlaygroundEventParticle
    {
    }

    /// <summary>An object that follows a particle, passed to follower listeners.</summary>
    public class PlaygroundFollower
    {
    }
}
