// Engine state is static (prefs, time scale, the loaded scene), so tests run one at a time.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]
