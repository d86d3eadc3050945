using UnityEngine;

/// <summary>
/// Controlador para verificar el estado del modo debug
/// </summary>
public class Init : MonoBehaviour {
    void Start() {
        /// <summary>
        /// Esto de CustomDebug, se agrega para anular todos los logs
        /// de debug del juego al momento de hacer una construcción, 
        /// es decir poner el juego o la aplicación en nivel de producción
        /// </summary>
        CustomDebug.Instance.debugMode = Debug.isDebugBuild;
    }
}
