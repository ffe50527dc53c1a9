/*
 * Holds the Issuu API key and secret, kept as JSON settings.
 */
using System;

namespace Skybrud.UmbExt.UniversalMediaPicker.Providers.Issuu {
    public class IssuuConfig {
        public String IssuuApiKey { get; set; }
        public String IssuuApiSecret { get; set; }
    }
}
