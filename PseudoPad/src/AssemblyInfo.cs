using System.Runtime.CompilerServices;

// The tests drive Form1's internal handlers and controls.
[assembly: InternalsVisibleTo("Tests")]
