using Xunit;

// The program's services share static state (the Mvx container, ApplicationService.Instance).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
