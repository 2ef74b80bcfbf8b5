// Declarations the script editors register beside their host objects (ScriptEditHelpers). The host objects
// (SceneManager, ScriptEnvironment, GridCoded, GridLinear and the callers' own) are declared from the objects
// themselves by the TypeScript service, so this file adds nothing of its own.
