/*
 * Checks that GrammarConfiguration.Load reads the backbone, the four surrounding-text models, the
 * slot model and the pooling flag from XML files, and that bad files raise the grammar exception.
 * The last test writes a configuration with Save through an XmlTextWriter and loads it back, so
 * Save and Load must agree on the format.
 */
using System;
using System.IO;
using GrammarControls;
using Xunit;
using static GrammarControls.GrammarConfiguration;

namespace GrammarControls.Tests
{
    public class GrammarConfigurationTests
    {
        /// <summary>
        /// Data files are looked up in a data folder beside the test assembly, so they must be
        /// copied to the build output.
        /// </summary>
        static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        [Theory]
        [InlineData("config.xml")]
        [InlineData("config-oneline.xml")]
        public void LoadKeepsEverySetting(string file)
        {
            var config = new GrammarConfiguration();
            config.Load(Data(file));
            Assert.Equal(BACKBONEMODEL.TEMPLATE_HMM, config.Backbone);
            // The four models are compared as one array in the order preamble, postamble,
            // pre-command, post-command, so a failure shows all four at once.
            Assert.Equal(new[] { MODEL.NONE, MODEL.POOLNGRAM, MODEL.POOLNGRAM, MODEL.NONE },
                new[] { config.PreambleModel, config.PostambleModel, config.PreCommandModel, config.PostCommandModel });
            Assert.Equal(SLOTTRANSITIONMODEL.UNIGRAM, config.SlotModel);
            Assert.True(config.PoolAcrossTasks);
        }

        [Fact]
        public void AnUnknownModelTypeIsAGrammarError()
        {
            Assert.Throws<DorsarixGrammarException>(() => new GrammarConfiguration().Load(Data("config-unknown.xml")));
        }

        [Fact]
        public void NGramBackboneRejectsOtherPreCommand()
        {
            Assert.Throws<DorsarixGrammarException>(() => new GrammarConfiguration().Load(Data("config-bad.xml")));
            // Only the backbone is set before saving; the models asserted after reload are what
            // Load yields from that file with a DOMAIN_NGRAM backbone.
            string saved = Path.Combine(Path.GetTempPath(), "config-ngram.xml");
            using (var writer = new System.Xml.XmlTextWriter(saved, null))
                new GrammarConfiguration { Backbone = BACKBONEMODEL.DOMAIN_NGRAM }.Save(writer);
            var config = new GrammarConfiguration();
            config.Load(saved);
            Assert.Equal(new[] { MODEL.RULE, MODEL.POOLNGRAM, MODEL.POOLNGRAM, MODEL.NONE },
                new[] { config.PreambleModel, config.PostambleModel, config.PreCommandModel, config.PostCommandModel });
        }
    }
}
