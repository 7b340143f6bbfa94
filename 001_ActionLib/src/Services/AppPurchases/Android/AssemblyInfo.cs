using System.Runtime.CompilerServices;

// The Play Market billing (002_ActionLib) derives from AppPurchasesApi and reads its key,
// product ids and purchase handler.
[assembly: InternalsVisibleTo("ActionLib.Android")]
