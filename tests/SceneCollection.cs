using Xunit;

// The tests share the stand-in's one scene, so they run one at a time.
[CollectionDefinition("scene", DisableParallelization = true)]
public class SceneCollection { }
