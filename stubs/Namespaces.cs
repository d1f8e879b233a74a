// Stand-in: namespaces that the scripts import and use nothing of. XInputDotNetPure is a gamepad
// library for another platform; UnityEngine.SceneManagement and UnityEngine.EventSystems belong to
// the engine. A namespace with no type is seen only inside the compilation that declares it, so they
// are declared here, empty, and compiled with the scripts.

namespace XInputDotNetPure {
}

namespace UnityEngine.SceneManagement {
}

namespace UnityEngine.EventSystems {
}
