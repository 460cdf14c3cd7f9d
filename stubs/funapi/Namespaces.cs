// Stand-in for the funapi client library (Fun.Unity, funapi.*): namespaces that the game's files import. MaintenanceMessage is the one type named; each other namespace holds one empty marker so the imports resolve. The game's messages themselves are blame_messages.
namespace Fun.Unity { public static class FunapiUnity { } }
namespace funapi.network.enumeration { public static class Enumeration { } }
namespace funapi.network.tcp { public static class Tcp { } }
namespace funapi.network.http { public static class Http { } }
namespace funapi.network.tcp_message { public static class TcpMessage { } }
namespace funapi.network.http_message { public static class HttpMessage { } }
namespace funapi.network.http_action_message { public static class HttpActionMessage { } }
namespace funapi.management.maintenance_message { public class MaintenanceMessage { } }
namespace funapi.service.multicast_relay { public static class MulticastRelay { } }
namespace funapi.service.multi_node_pvp { public static class MultiNodePvp { } }
namespace funapi.service.free_match_pvp { public static class FreeMatchPvp { } }
namespace funapi.service.multi_node_party { public static class MultiNodeParty { } }
