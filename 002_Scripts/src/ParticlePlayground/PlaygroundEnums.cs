/*
 * Declares the particle system's callback delegates and its setting enums; all enums use implicit
 * values from 0, so enums sharing member names often number them differently and can't be cast
 * into each other by value.
 */
namespace ParticlePlayground
{
    /// <summary>
    /// A callback taking one follower and returning nothing; as a delegate it can hold several
    /// handlers, invoked in the order they were added.
    /// </summary>
    public delegate void OnPlaygroundFollower(PlaygroundFollower follower);

    /// <summary>
    /// The particle-event counterpart of OnPlaygroundFollower, with the same single-argument,
    /// void-returning shape.
    /// </summary>
    public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

    public enum BRUSHDETAILC
    {
        Perfect,
        High,
        Medium,
        Low
    }

    public enum COLLISIONTYPEC
    {
        Physics3D,
        Physics2D
    }

    public enum COLORMETHOD
    {
        Lifetime,
        ParticleArray
    }

    public enum COLORSOURCEC
    {
        Source,
        LifetimeColor,
        LifetimeColors
    }

    public enum EVENTBROADCASTC
    {
        Target,
        EventListeners,
        Both
    }

    public enum EVENTINHERITANCEC
    {
        User,
        Particle,
        Source
    }

    public enum EVENTTYPEC
    {
        Birth,
        Death,
        Collision,
        Time
    }

    public enum FrameType
    {
        Start,
        Middle,
        End
    }

    public enum INDIVIDUALTRANSITIONTYPEC
    {
        /// <summary>
        /// Inherit takes 0, so Linear is 1 here but 0 in TRANSITIONTYPEC; EaseIn and EaseOut are
        /// likewise one higher.
        /// </summary>
        Inherit,
        Linear,
        EaseIn,
        EaseOut
    }

    public enum LERPTYPEC
    {
        PositionColor,
        Position,
        Color
    }

    public enum MANIPULATORPROPERTYTRANSITIONC
    {
        None,
        Lerp,
        Linear
    }

    public enum MANIPULATORPROPERTYTYPEC
    {
        /// <summary>
        /// Numbered 0 to 17; Attractor is 7 and Vortex 11 here, against 1 and 6 in
        /// MANIPULATORTYPEC.
        /// </summary>
        None,
        Color,
        Velocity,
        AdditiveVelocity,
        Size,
        Target,
        Death,
        Attractor,
        Gravitational,
        Repellent,
        LifetimeColor,
        Vortex,
        MeshTarget,
        SkinnedMeshTarget,
        Turbulence,
        StateTarget,
        SplineTarget,
        Math
    }

    public enum MANIPULATORSHAPEC
    {
        Sphere,
        Box,
        Infinite
    }

    public enum MANIPULATORTYPEC
    {
        None,
        Attractor,
        AttractorGravitational,
        Repellent,
        Property,
        Combined,
        Vortex
    }

    public enum MASKSORTINGC
    {
        /// <summary>
        /// Linear is 0 here, while it is 3 in SORTINGC and 1 in TARGETSORTINGC.
        /// </summary>
        Linear,
        Reversed,
        Scrambled
    }

    public enum MATHMANIPULATORCLAMP
    {
        None,
        ClampInValue,
        ClampOutValue
    }

    public enum MATHMANIPULATORPROPERTY
    {
        Size,
        Rotation,
        Velocity,
        Position
    }

    public enum MATHMANIPULATORTYPE
    {
        Sin,
        Cos,
        Lerp,
        Add,
        Subtract
    }

    public enum MINMAXVECTOR3METHOD
    {
        Rectangular,
        RectangularLinear,
        Spherical,
        SphericalLinear
    }

    public enum NEARESTNEIGHBORORIGINMETHOD
    {
        SourcePoint,
        Vector3,
        Transform
    }

    public enum ONDONE
    {
        Inactivate,
        Destroy
    }

    public enum OVERFLOWMODEC
    {
        SourceTransform,
        World,
        SourcePoint
    }

    public enum PIXELMODEC
    {
        Bilinear,
        Pixel32
    }

    public enum SORTINGC
    {
        /// <summary>
        /// Scrambled 0, ScrambledLinear 1, Burst 2, Linear 3, Reversed 4, NearestNeighbor 5,
        /// NearestNeighborReversed 6, Custom 7.
        /// </summary>
        Scrambled,
        ScrambledLinear,
        Burst,
        Linear,
        Reversed,
        NearestNeighbor,
        NearestNeighborReversed,
        Custom
    }

    public enum SOURCEBIRTHMETHOD
    {
        BirthPositions,
        ParticlePositions
    }

    public enum SOURCEC
    {
        State,
        Transform,
        WorldObject,
        SkinnedWorldObject,
        Script,
        Paint,
        Projection,
        Spline
    }

    public enum SPLINETARGETMETHOD
    {
        SplineTime,
        ParticleTime
    }

    public enum ScaleMethod
    {
        Local,
        Lossy
    }

    public enum TARGETSORTINGC
    {
        Scrambled,
        Linear,
        Reversed
    }

    public enum TRANSITIONTYPEC
    {
        Linear,
        EaseIn,
        EaseOut
    }

    public enum TURBULENCETYPE
    {
        None,
        Simplex,
        Perlin
    }

    public enum ThreadMethod
    {
        /// <summary>
        /// NoThreads is 0 and the default; OnePerSystem is 1, OneForAll 2 and Automatic 3.
        /// </summary>
        NoThreads,
        OnePerSystem,
        OneForAll,
        Automatic
    }

    public enum ThreadMethodComponent
    {
        /// <summary>
        /// OnePerSystem and OneForAll keep 1 and 2 as in ThreadMethod, but 0 is
        /// InsideParticleCalculation rather than NoThreads.
        /// </summary>
        InsideParticleCalculation,
        OnePerSystem,
        OneForAll
    }

    public enum ThreadMethodLocal
    {
        /// <summary>
        /// Inherit takes 0, shifting the rest to NoThreads 1, OnePerSystem 2 and OneForAll 3, so a
        /// raw cast from ThreadMethod lands one member early.
        /// </summary>
        Inherit,
        NoThreads,
        OnePerSystem,
        OneForAll
    }

    public enum ThreadPoolMethod
    {
        ThreadPool,
        PlaygroundPool
    }

    public enum TrackingMethod
    {
        ManipulatorId,
        ParticleId
    }

    public enum TrailColorMode
    {
        /// <summary>
        /// TrailColorMode and TrailUvMode share names and values: Lifetime 0 and PointArray 1.
        /// </summary>
        Lifetime,
        PointArray
    }

    public enum TrailRenderMode
    {
        Billboard,
        Horizontal,
        Vertical,
        CustomRenderScale
    }

    public enum TrailUvMode
    {
        Lifetime,
        PointArray
    }

    public enum VALUEMETHOD
    {
        /// <summary>
        /// Constant is 0, so an unset VALUEMETHOD holds Constant.
        /// </summary>
        Constant,
        RandomBetweenTwoValues
    }

    public enum VELOCITYBENDINGTYPEC
    {
        SourcePosition,
        ParticleDeltaPosition
    }
}
