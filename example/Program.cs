using System;

// Starts the game on scene 0 and runs the typed commands until quit, the end of input or the game's
// own Application.Quit.
Consola.Iniciar("playerprefs.txt");
string linea;
while ((linea = Console.ReadLine()) != null && Consola.Ejecutar(linea))
{
}
