// FIREBASE -------------

// firebase databaser e inicializaciÃ³n anÃ³nima
using Firebase.Database;
using Firebase;
using System;
using UnityEngine;
using Firebase.Auth;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static bridge between local prefs and the cloud database: signs in anonymously, maps the ranking
/// id to a database user id, registers this device and reconciles save counts.
/// </summary>
public static class Octahedron
{
    // Con esto subo y bajo las cosillas de la nube
    public const string game = "symmetria";

    // GLOBAL FLAGS --------

    // Guardamos el id de los datos de Symmetria en Firebase
    public static PrefString id;
    // Guarda el id de gamecenter de la sesion en curso
    public static PrefString gc_id;
    // Guarda si el device ya estÃ¡ registrado en la lista de devices
    public static PrefBool registeredDevice;

    // GLOBAL - COMÃšN --------

    // Para evitar paralelismo
    static bool initialized = false;
    // Tiempo entre intentos de enganche de nuba
    const float interTime = 15 * 60f;
    // AcciÃ³n a realizar cuando termina el proceso de Uploading/Synchro
    static Action<bool> actionEnd;
    /// <summary>
    /// One-shot callbacks collected by Check; they run once when processing ends and are then
    /// cleared, unlike actionEnd which runs every time.
    /// </summary>
    static Action<bool> actionEndTemp;
    // Para saber si ha acabado el proceso de Uploading/Syncroing
    public static bool processing = false;
    // Counts started processes, so a watchdog only ends the one it was started for
    static int processCount = 0;

    // REFERENCIAS DE FIREBASE --------

    // Para pollear/enrollar en Firebase
    public static DatabaseReference reference;
    static FirebaseAuth auth;
    static FirebaseUser user;
    // Estados del Login
    static bool logged = false;
    static bool logging = false;
    // Datos delayed del merge
    static DataSnapshot delayedResult;

    // INICIALIZACIÃ“N --------

    // Inicializamos todo lo necesario para firebase
    public static void Initialize()
    {
        // Init with url
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://game-database.example/");

        // Asignamos las referencias
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        auth = FirebaseAuth.DefaultInstance;

        // Authstatechanged for log
        auth.StateChanged += AuthStateChanged;
        // Called once by hand so a user already signed in before the handler was attached is still
        // picked up.
        AuthStateChanged(Interface.instance, null);

        // Inicializamos los datos de la "api"

        id = new PrefString("octahedron_firebase_id", Pref.MergeType.Local, null, true);
        gc_id = new PrefString("octahedron_last_gc_id", Pref.MergeType.Local, null, true);
        registeredDevice = new PrefBool("octahedron_registeredDevice", Pref.MergeType.Local, false, true);

        // Set before Login so a Check coming back from the sign-in callback does not run
        // Initialize again.
        initialized = true;

        // Hacemos el login si no lo estamos
        if (!logged && !logging)
        {
            Login();
        }

        // Setting lastTime a full interval back makes the next Check due at once instead of
        // waiting 15 minutes.
        lastTime = -interTime;
    }

    static void AuthStateChanged(object sender, EventArgs eventArgs)
    {
        // Mirar si ha cambiado el usuario
        if (auth.CurrentUser != user)
        {
            // A change to a non-null user counts as a sign-in; a change to null with a previous
            // user counts as a sign-out.
            bool signedIn = user != auth.CurrentUser && auth.CurrentUser != null;
            if (!signedIn && user != null)
            {
                Debug.Log("Signed out " + user.UserId);
            }
            user = auth.CurrentUser;
            if (signedIn)
            {
                Debug.Log("Signed in " + user.UserId);
                Debug.Log("  Anonymous: " + user.IsAnonymous);
                Debug.Log("  Email Verified: " + user.IsEmailVerified);

                var providerData = new System.Collections.Generic.List<IUserInfo>(user.ProviderData);

                if (providerData.Count > 0)
                {
                    foreach (var profile in user.ProviderData)
                    {
                        Debug.Log("  Provider Data: " + profile.DisplayName);

                    }
                }

            }
        }
    }

    // LOGIN --------

    // Hacemos login al fireEbasería
    static void Login()
    {
        // Comprobamos que no estamos logeados
        if (!logged && !logging)
        {
            logging = true;
            // The continuation runs on the main thread, and logging is cleared before the result is
            // checked so a failed attempt can be retried by the next Check.
            auth.SignInAnonymouslyAsync().ContinueWithOnMainThread(task => {
                logging = false;

                // Problemoca
                if (task.IsCanceled)
                {
                    Debug.LogError("SignInAnonymouslyAsync was canceled.");
                    return;
                }

                if (task.IsFaulted)
                {
                    Debug.LogError("SignInAnonymouslyAsync encountered an error: " + task.Exception);
                    return;
                }

                // Na ya estÃ¡
                user = task.Result;
                logged = true;
                // The first sync runs unforced, so it still depends on lastTime being old enough
                // and on the device having a network.
                Check(false);
                Debug.LogFormat("User signed in successfully: {0} ({1})", user.DisplayName, user.UserId);
            });
        }
    }

    // PROCESAMIENTO GENÃ‰RICO --------

    public static void SetProcessing(bool _mode, bool _success)
    {
        // Si pasamos de true a false es que ha terminado, asÃ­ que ejecutamos el final
        if (_mode != processing && _mode == false)
        {
            // ProcessEnd fires only on a true to false change, so repeated false calls such as a
            // late DeadTrigger don't run callbacks twice.
            ProcessEnd(_success);
        }
        // Si pasamos a false, quiere decir que ha finalizado el proceso, es decir, ha poleado bien,
        // por lo cual seteamos la referencia de tiempo
        if (_mode == false)
        {
            if (_success)
            {
                // Cuando termina esperamos interTime, si hemos fallado pronto lo volvemos hacer
                lastTime = Time.time;
            }
            else
            {
                // On failure the next try comes after half the interval: with interTime 900 s, a
                // retry is due after 450 s instead of 900 s.
                lastTime = Time.time - (interTime / 2);
            }
        }
        processing = _mode;
    }

    // Acciones que se realizan al finalizar el proceso de enganche a la nube
    static void ProcessEnd(bool _success)
    {
        if (actionEnd != null)
        {
            actionEnd(_success);
        }
        if (actionEndTemp != null)
        {
            actionEndTemp(_success);
            actionEndTemp = null;
        }
    }

    // Lo llaman los proveedores de rankings cuando terminan de logearse corrÃ©ctamente
    public static void Connected()
    {
        // Inicializamos aquÃ­ el servicio para evitar overheads de firebase en el init del juego y de paso forzamos que el polleo
        // se realice despuÃ©s de haberseth el Ranking.id por parte del provider
        if (!initialized)
        {
            Initialize();
        }
        // While sync is disabled, lastTime is reset so the first Check after it is enabled again
        // runs at once.
        if(enabledS)
            Check(true);
        else
        {
            lastTime = -interTime;
        }
    }

    // Timeout de proceso de enganche a la nube, que setea el processing a false
    public static IEnumerator DeadTrigger(AS_CoroutineCaller _caller, int _process)
    {
        // Watchdog: if the cloud chain has not ended after 10 seconds, it is closed as a failure
        // so later Checks aren't blocked forever.
        yield return new WaitForSeconds(10);
        if (processing && _process == processCount)
        {
            SetProcessing(false, false);
        }

        AS_Methods.Destroy(_caller);
    }

    // MERGE DE SAVE RESULTS DELAYED (DATOS CACHEADOS) --------

    static void CheckDelayed()
    {
        if (enabledS && delayedResult != null)
        {
            // A merge that was cached while sync was disabled is applied on the first Check after
            // it is enabled.
            SaveCentral.Merge(delayedResult);
            delayedResult = null;
        }
    }

    // ENGANCHE AL PROCESO --------

    // Lanza el enganche a la nube si es necesario
    static float lastTime = -1;
    public static bool newGame = true;
    public static bool enabledS = true;

    public static bool Check(bool force = false, Action<bool> _action = null)
    {
        if (!initialized)
        {
            Initialize();
        }

        CheckDelayed();

        // The callback is queued even when no sync starts; it then waits for the next process to
        // end.
        actionEndTemp += _action;

        // Always false; callers only learn the outcome through the callbacks.
        bool ret = false;

        // Check de cuÃ¡ndo toca volver a comprobar

        if (!logging && logged && !processing && (force || (Time.time - lastTime) >= interTime) && Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Se activa un trigger que termina el proceso a los 10 segundos para no dejar trÃ¡somos, pero pollea igualmente en el next save
            SetProcessing(true, false);
            // The watchdog starts before any request, so each started process has its own timeout.
            AS_CoroutineCaller c = AS_CoroutineCaller.Create();
            c.StartCoroutine(DeadTrigger(c, ++processCount));

            // 1Âº - COMPRUEBA LA ID

            if (CheckIDs(force))
            {
                // 2Âº - SYNCHRO (Checkea si hay que pollear o ya estÃ¡ en el dÃ­a, enrollar y demÃ¡s)

                Synchronize();
            }

            return ret;
        }

        if (!logged)
        {
            Login();
        }
        return ret;
    }

    // Comprueba si tenemos una ID almacenada localmente
    static bool CheckIDs(bool force)
    {
        // Si el usuario del ranking ha cambiado respecto al guardado, reiniciamos los ids
        if (Ranking.id != gc_id.content && !string.IsNullOrEmpty(Ranking.id) && Ranking.id.Length > 4 && !string.IsNullOrEmpty(gc_id.content) && gc_id.content.Length > 4)
        {
            // Reiniciamos el sistema
            gc_id.SetValue(null, false);
            id.SetValue(null, false);
            registeredDevice.SetValue(false, false);
        }

        Debug.Log(id.content);

        // Device registration runs with the old id before MakeID; after a fresh Register it is
        // called again with the new id.
        CheckDevice();

        if (!string.IsNullOrEmpty(id.content))
        {
            return true;
        }
        else
        {
            MakeID();
            // False means MakeID owns the rest of the chain and calls Synchronize or ends
            // processing itself.
            return false;
        }
    }

    // Nos aseguramos de que este device estÃ¡ en la lista de devices de este id
    static void CheckDevice()
    {
        // Si estÃ¡ logeado pero el device no estaba registrado...
        if (!string.IsNullOrEmpty(id.content) && !registeredDevice.content)
        {
            // Skipped once registeredDevice is set, so each device lists itself under the user at
            // most once per local save.
            FirebaseDatabase.DefaultInstance
             .GetReference("users").Child(id.content).Child("devices")
             .GetValueAsync().ContinueWithOnMainThread(task =>
             {
                 if (!task.IsFaulted && !task.IsCanceled)
                 {
                     bool includes = false;
                     DataSnapshot snapshot = task.Result;

                     foreach (DataSnapshot child in snapshot.Children)
                     {
                         if (child.Key == Helpers.uniqueID)
                         {
                             includes = true;
                         }
                     }

                     // SI existÃ­a, nos olvidamos
                     if (!includes)
                     {
                         Dictionary<string, object> childUpdates = new Dictionary<string, object>();

                         childUpdates["/users/" + id.content + "/devices/" + Helpers.uniqueID] = DateTime.UtcNow.ToString();

                         reference.UpdateChildrenAsync(childUpdates).ContinueWithOnMainThread(task2 =>
                         {
                             if (!task2.IsFaulted)
                             {
                                 // The flag is set only when the write did not fault, so a failed
                                 // write is tried again on a later Check.
                                 registeredDevice.SetValue(true, false);
                             }
                         });
                     }
                 }
             });
        }
    }

    // Si no hay id almacenada en local la creamos o recogemos si existe una ligada a esta cuenta de playgames
    static void MakeID()
    {
        // Sólo si está logeado y es id mayor de 4 se hará el polleo
        if (!string.IsNullOrEmpty(Ranking.id) && Ranking.id.Length > 4)
        {
            FirebaseDatabase.DefaultInstance
            .GetReference("references").Child(Ranking.id)
            .GetValueAsync().ContinueWithOnMainThread(task =>
            {
                // Si ha fallado o cancelado:
                if (task.IsFaulted || task.IsCanceled)
                {
                    SetProcessing(false, false);
                }
                else if (task.IsCompleted)
                {
                    // SI existÃ­a ya la id nos pillamos la asociada, si no hay que crear una de cero
                    if (task.Result.Value != null)
                    {
                        // An existing mapping means this ranking account already has cloud data,
                        // so its user id is adopted and synced.
                        id.SetValue((string)task.Result.Value);
                        gc_id.SetValue(Ranking.id);

                        Synchronize();
                    }
                    else
                    {
                        Register();
                    }
                }
            });
        }
        else
        {
            SetProcessing(false, false);
        }
    }

    // Registra el juego en la referencia de gamecenters
    static void Register()
    {
        // Push only builds a unique key on the client; nothing is written under users until
        // Upload.
        string key = reference.Child("users").Push().Key;

        if (!string.IsNullOrEmpty(key))
        {
            Dictionary<string, object> childUpdates = new Dictionary<string, object>();
            // Only the ranking-id to user-id mapping is written here; the local ids change after
            // the write succeeds.
            childUpdates["/references/" + Ranking.id] = key;
            reference.UpdateChildrenAsync(childUpdates).ContinueWithOnMainThread(task =>
            {
                if (task.IsCompleted)
                {
                    if (task.IsFaulted || task.IsCanceled)
                    {
                        SetProcessing(false, false);
                    }
                    else
                    {
                        gc_id.SetValue(Ranking.id);
                        id.SetValue(key);

                        Synchronize();
                        CheckDevice();
                    }
                }
                else
                {
                    SetProcessing(false, false);
                }
            });
        }
        else
        {
            SetProcessing(false, false);
        }
    }

    // SUBIDA DE DATOS --------

    // Sube los datos al firebase
    public static void Upload(DataSnapshot _data = null)
    {
        bool refresh = false;
        Debug.Log("OCTAHEDRON UPLOAD");

        Dictionary<string, object> childUpdates = new Dictionary<string, object>();

        if (_data != null)
        {
            // En caso de que ya no fuera necesario algún elemento
            if (_data.HasChild("?"))
            {
                // Setting a key to null in an UpdateChildrenAsync map deletes that node on the
                // server.
                childUpdates["/users/" + id.content + "/symmetria/?"] = null;
            }
            if (_data.HasChild("!"))
            {
                childUpdates["/users/" + id.content + "/symmetria/!"] = null;
            }
            if (_data.HasChild("@"))
            {
                childUpdates["/users/" + id.content + "/symmetria/@"] = null;
                // Cuando hacemos rollback deseteamos la id para volver a atraerla en el próximo inicio
                refresh = true;
            }
        }

        // Lanzamos las llamadas a la bbdd
        foreach (Pref p in SaveCentral.prefs.Values)
        {
            // Each pref adds its own path and value to the same map, so all changes go out in one
            // update.
            p.UploadReq(childUpdates, "/users/" + id.content + "/symmetria/");
        }

        // Success ends processing before SaveCentral hears of the upload; a fault ends it as
        // failed without notifying SaveCentral.
        reference.UpdateChildrenAsync(childUpdates).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                SetProcessing(false, false);
            }
            else
            {
                Debug.Log("OCTAHEDRON UPLOADED");
                SetProcessing(false, true);
                if (refresh)
                {
                    // Set after the end, so the next Check looks the id up at once
                    lastTime = Time.time - interTime;
                }
                SaveCentral.EndedUpload(task.IsCompleted);
            }
        });

        // Si hubo rollback, refrescamos el id poleando a reference para ver si estaba ligado a otro id
        if (refresh)
        {
            // Runs right after the upload starts; with the ids cleared, the next Check looks the id
            // up again, due at once when the upload has ended.
            id.SetValue(null, false);
            gc_id.SetValue(null, false);
        }
    }

    // SYNQUROIZACIUN --------

    // Compara el saveCount local con el del servidor y fusiona o sube los datos segun toque
    static void Synchronize()
    {
        // El FirebaseDatabase.DefaultInstance.GetReference obtiene el nodo del id recogido en la variable "id"
        FirebaseDatabase.DefaultInstance
                .GetReference("users").Child(id.content).Child(game).Child("saveCountServer")
                .GetValueAsync().ContinueWithOnMainThread(task =>
                {
                    // Si se ha terminado la consulta es que el valor ha llegado correctamente, en otro caso, no podemos hacer NADA, probablemente
                    // no sea por conexiÃ³n sino por problemas de los servidores de firebase o alguna cosa muy extraÃ±a
                    if (!task.IsFaulted && !task.IsCanceled)
                    {
                        // -1 stands for a missing server count, so any local count counts as
                        // different and triggers a merge.
                        int val = -1;

                        // Norlmarlmente los check de la consola era que la reference ouput estaba a nulla
                        if (task.Result != null && task.Result.Value != null)
                        {
                            // Vuelve en long o en int en el value (xd)
                            val = task.Result.Value is long ? (int)((long)task.Result.Value) : (int)task.Result.Value; // just how a mess
                        }
                        // Comprobamos si el saveCount local es el mismo que el que ha recibido del servidor
                        // Si es superior o inferior, hay que hacer algo (sinó, es que ya está forrado y puede seguir jugando)
                        if (SaveCentral.saveCount.content != val)
                        {
                            Debug.Log("OCTAHEDRON DIFF");

                            // Hay que collar los datos (si ha llegado un result, con hasChildren va que nadia).
                            // Se atrae el nodo de la id con to lo d'adentro (informació + register d'aquest jugador)
                            FirebaseDatabase.DefaultInstance
                                .GetReference("users").Child(id.content).Child(game)
                                .GetValueAsync().ContinueWithOnMainThread(task2 =>
                                {
                                    if (!task2.IsFaulted && !task2.IsCanceled)
                                    {
                                        Debug.Log("OCTAHEDRON MERGE");
                                        // Lanzamos el fusionado que sube los datos al servidor (si toca) y setea todos los locales con el server value
                                        // comparándolos uno a uno (pols no me fio de Firebase)

                                        // Si ya estamos enabled todo lanzamos el merge
                                        if (enabledS)
                                        {
                                            SaveCentral.Merge(task2.Result);
                                        }
                                        else
                                        {
                                            // Cacheamos para cuando lleguemos a la interficie
                                            delayedResult = task2.Result;
                                            // Processing ends as a success even though the merge
                                            // is only cached; CheckDelayed applies it later.
                                            SetProcessing(false, true);
                                        }
                                    }
                                    else
                                    {
                                        SetProcessing(false, false);
                                    }
                                });
                        }
                        // El juego salta de nivel pillando api pero sin progresar en servidor y no se pilla nunca más api o valores sin api pero sí progreso
                        else if (SaveCentral.NeedsUpdate())
                        {
                            Debug.Log("OCTAHEDRON ONLY UPDATE");
                            // Sólo se ha roto la sincro con el servidor es que ha ido fatal, y debemos sólo pasarle lo que ha progresado,
                            // siempre mirando de no subir un descenso en el saveCount y poniendo también el saveCountServer ejeuejuehu
                            // que si donde se hace el chek de arriba es diff sólo es por efecto del fuego amigo de antes
                            SaveCentral.saveCount.SetValue((Math.Max(SaveCentral.saveCountServer.content, SaveCentral.saveCount.content) + 1));
                            SaveCentral.saveCountServer.SetValue(SaveCentral.saveCount.content);
                            // Le decimos a download = null ya que es imposible que de tipo bajada (el max del saveCount recibido, y pones un +1)
                            Upload(null);
                        }
                        else
                        {
                            Debug.Log("OCTAHEDRON S'ALL GOOD MAN");

                            SetProcessing(false, true);
                        }
                    }
                    // Error en el GetValueAsync inicial, retrasamos toda la operativa para la próxima llamada
                    else
                    {
                        SetProcessing(false, false);
                    }
                });
    }
}
