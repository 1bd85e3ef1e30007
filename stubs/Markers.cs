/*
 * Stand-ins for two packages the game names in using directives and does not call: com.ootii
 * Messages (a message dispatcher) and SimpleJSON (a JSON parser). Each namespace only needs to exist.
 */
namespace com.ootii.Messages { internal static class Marker { } }

namespace SimpleJSON { internal static class Marker { } }
