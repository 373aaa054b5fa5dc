/*
 * Checks the shared resource lookups: profiles found by name, a second text key, thickness and
 * design code; profile depths by name; default ranges by key; and the built-in logos. Each lookup
 * is checked with both a known key and an unknown one.
 */
using System;
using CMFDataResources;
using CMFShared.DataStructure;
using Xunit;

namespace CMF.Tests
{
    public class CMFDataResourcesTests
    {
        [Fact]
        public void ProfileLibraryMatchesAllFourKeys()
        {
            // The name, "350" and thickness stay the same across the first two lookups, yet
            // Eurocode gives 1.25 and BS5950 gives 1.5, so the design code is part of the key.
            // Changing only "350" to "460" finds no profile, and FindProfile returns null for that
            // instead of throwing.
            var profile = LorvaraCMFResourceManager.Instance.FindProfile("Deck60", "350", 0.9, LorvaraCMFDesignCode.Eurocode);
            Assert.Equal(1.25, profile.webcrushUF);
            Assert.Equal(1.5, LorvaraCMFResourceManager.Instance.FindProfile("Deck60", "350", 0.9, LorvaraCMFDesignCode.BS5950).webcrushUF);
            Assert.Null(LorvaraCMFResourceManager.Instance.FindProfile("Deck60", "460", 0.9, LorvaraCMFDesignCode.BS5950));
            Assert.Equal(80, LorvaraCMFResHelper.GetProfileDepth("Deck80"));
            // GetProfileDepth and FindRange throw InvalidOperationException for an unknown name,
            // unlike FindProfile.
            Assert.Throws<InvalidOperationException>(() => LorvaraCMFResHelper.GetProfileDepth("Unknown"));
        }

        [Fact]
        public void DefaultsAndLogos()
        {
            Assert.Equal(1.5, LorvaraCMFResourceDefaults.Instance.FindRange("Europsf_gamma_C").Default.Value);
            Assert.Throws<InvalidOperationException>(() => LorvaraCMFResourceDefaults.Instance.FindRange("Unknown"));
            Assert.True(LorvaraCMFResourceManager.CMF_Logo3().Width > 0);
            Assert.True(LorvaraCMFResourceManager.LORVARA_ReportLogo().Height > 0);
        }
    }
}
