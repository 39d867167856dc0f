using Xunit;

// Lexicon keeps static state and PCFGrammar.Load changes the working directory: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
