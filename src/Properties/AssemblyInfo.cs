using System.Resources;

// English strings live in the en satellite like every other language, so any culture without
// its own satellite falls back to English.
[assembly: NeutralResourcesLanguage("en", UltimateResourceFallbackLocation.Satellite)]
