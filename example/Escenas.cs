using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the engine would load from scene files: the prefabs, and scenes 0 "Menu",
/// 1 "ZonaBlanca" and 2 "ZonaNegra" (one builder) and 3 "Pruebas", with the inspector fields the
/// scripts read and the buttons wired to their methods. Art and sounds are blank placeholders.
/// </summary>
public static class Escenas
{
    static GameObject Pelota, Cuadrado, Cuerda, Pin, Agua, AguaSpriteShape, PelotaQSeAgranda, PixelSpawner, Pixel, Agarre, Mate;
    static AlRomper ScriptAlRomper;

    public static void Registrar()
    {
        CrearPrefabs();
        Escena(0, "Menu", Menu);
        Escena(1, "ZonaBlanca", Zona);
        Escena(2, "ZonaNegra", Zona);
        Escena(3, "Pruebas", Pruebas);
    }

    static void Escena(int indice, string nombre, System.Action construir) => EngineHost.RegisterScene(indice, nombre, () =>
    {
        System.Console.WriteLine($"scene {indice} {nombre}");
        construir();
    });

    static GameObject Objeto(string nombre, Transform padre = null, bool ui = false)
    {
        GameObject g = ui ? new GameObject(nombre, typeof(RectTransform)) : new GameObject(nombre);
        if (padre != null) g.transform.parent = padre;
        return g;
    }

    /// <summary>
    /// An inactive object: its scripts wake when it is shown.
    /// </summary>
    static GameObject Oculto(string nombre, Transform padre)
    {
        GameObject g = Objeto(nombre, padre, true);
        g.SetActive(false);
        return g;
    }

    static GameObject Asset(string nombre, string etiqueta = "Untagged")
    {
        var g = new GameObject(nombre);
        EngineHost.MarkAsset(g);
        g.tag = etiqueta;
        return g;
    }

    static Reproductor Sonidos(GameObject g)
    {
        g.AddComponent<AudioSource>();
        var r = g.AddComponent<Reproductor>();
        r.Golpe = new AudioClip(g.name + " golpe");
        r.AudioEspecial = new AudioClip(g.name + " especial");
        r.Audio1 = new AudioClip(g.name + " 1");
        r.Audio2 = new AudioClip(g.name + " 2");
        r.Audio3 = new AudioClip(g.name + " 3");
        return r;
    }

    static TMP_Text Texto(string nombre, Transform padre, string texto)
    {
        var t = Objeto(nombre, padre, true).AddComponent<TextMeshProUGUI>();
        t.text = texto;
        return t;
    }

    static void Idiomas(GameObject g, string ingles, string espanol)
    {
        Texto("Ingles", g.transform, ingles);
        Texto("Español", g.transform, espanol);
    }

    static Button Boton(string nombre, Transform padre, UnityAction accion, string ingles = null, string espanol = null)
    {
        GameObject g = Objeto(nombre, padre, true);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        if (accion != null) b.onClick.AddListener(accion);
        if (ingles != null) Idiomas(g, ingles, espanol);
        return b;
    }

    static Slider Deslizador(string nombre, Transform padre, float minimo, float maximo, float valor)
    {
        var s = Objeto(nombre, padre, true).AddComponent<Slider>();
        s.minValue = minimo;
        s.maxValue = maximo;
        s.value = valor;
        return s;
    }

    static RectTransform Rect(GameObject g) => (RectTransform)g.transform;

    /// <summary>
    /// A bar anchored to the whole screen, so its offsets are its edges.
    /// </summary>
    static RectTransform Barra(string nombre, Transform padre, bool oculta = false)
    {
        RectTransform r = Rect(oculta ? Oculto(nombre, padre) : Objeto(nombre, padre, true));
        r.anchorMin = Vector2.zero;
        r.anchorMax = new Vector2(1, 1);
        return r;
    }

    static void Camara()
    {
        GameObject g = Objeto("Main Camera");
        g.tag = "MainCamera";
        g.transform.position = new Vector3(0, 0, -10);
        g.AddComponent<Camera>().orthographicSize = 5;
    }

    static void Poner(object script, string campo, object valor)
        => script.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, valor);

    static void CrearPrefabs()
    {
        Pelota = Asset("Pelota");
        Pelota.AddComponent<SpriteRenderer>().sprite = new Sprite("Pelota");
        Pelota.AddComponent<Rigidbody2D>();
        Sonidos(Pelota);
        Pelota.AddComponent<MuGrande>();
        GameObject hueso = Objeto("Hueso", Pelota.transform);
        hueso.tag = "Hueso Centro";
        hueso.AddComponent<CircleCollider2D>();
        hueso.AddComponent<Rigidbody2D>();
        GameObject centro = Objeto("Centro", Pelota.transform);
        centro.tag = "Hueso Centro";
        centro.AddComponent<Rigidbody2D>();
        var disparador = centro.AddComponent<CircleCollider2D>();
        disparador.isTrigger = true;
        disparador.radius = 0.25f;
        centro.AddComponent<MecanicasPelota>();

        Cuadrado = Asset("Cuadrado", "Hueso Centro");
        Cuadrado.AddComponent<SpriteRenderer>().sprite = new Sprite("Square");
        Cuadrado.AddComponent<BoxCollider2D>();
        Cuadrado.AddComponent<Rigidbody2D>();
        Sonidos(Cuadrado);
        Cuadrado.AddComponent<MecanicasCuadrado>();
        var union = Cuadrado.AddComponent<Intento2Cuadradou>();
        union.EngancharAudio = new AudioClip("Enganchar");
        union.DesengancharAudio = new AudioClip("Desenganchar");
        union.ArmarCuadrado = new AudioClip("ArmarCuadrado");

        Cuerda = Asset("Cuerda");
        Cuerda.AddComponent<RomperCuerda>();
        Sonidos(Cuerda);
        Rigidbody2D anterior = null;
        for (int i = 1; i <= 6; i++)
        {
            GameObject bone = Objeto("bone_" + i, Cuerda.transform);
            bone.tag = "Hueso Cuerda";
            bone.transform.localPosition = new Vector3(0.5f * (i - 1), 0, 0);
            bone.AddComponent<CircleCollider2D>().radius = 0.2f;
            var rb = bone.AddComponent<Rigidbody2D>();
            bone.AddComponent<AudioHuesosCuerda>();
            if (anterior != null) bone.AddComponent<HingeJoint2D>().connectedBody = anterior;
            anterior = rb;
        }

        Pin = Asset("Pin", "Hueso Pin");
        Pin.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Pin.AddComponent<Rigidbody2D>();
        var pin = Pin.AddComponent<MecanicasPin>();
        pin.reproductor = Sonidos(Pin);

        Agua = Asset("Agua");
        var agua = Agua.AddComponent<AguaScript>();
        agua.CantDePuntos = 10;
        agua.frecuencia = 4;
        agua.damping = 0.5f;

        AguaSpriteShape = Asset("AguaSpriteShape", "Agua");
        AguaSpriteShape.AddComponent<SpriteShapeController>();
        AguaSpriteShape.AddComponent<SpriteShapeRenderer>().enabled = false;
        AguaSpriteShape.AddComponent<PolygonCollider2D>().isTrigger = true;
        var controlador = AguaSpriteShape.AddComponent<WaterController>();
        controlador.reproductor = Sonidos(AguaSpriteShape);

        PelotaQSeAgranda = Asset("PelotaQSeAgranda");
        PelotaQSeAgranda.AddComponent<PelotaQSeAgrandaSola>();
        PelotaQSeAgranda.transform.localScale = new Vector3(0.1f, 0.1f, 1);

        PixelSpawner = Asset("PixelSpawner");
        PixelSpawner.AddComponent<SpawnerPixel>();

        Pixel = Asset("Pixel", "Arena");
        var arena = Pixel.AddComponent<SpriteRenderer>();
        arena.sprite = new Sprite("Pixel");
        arena.color = new Color(0.9f, 0.8f, 0.5f);
        Pixel.AddComponent<BoxCollider2D>();
        Pixel.AddComponent<Rigidbody2D>().isKinematic = true;
        Pixel.AddComponent<ArenaCaida>();

        Agarre = Asset("Agarre");
        Agarre.AddComponent<Rigidbody2D>().isKinematic = true;
        Agarre.AddComponent<HingeJoint2D>();
        Agarre.AddComponent<RomperAgarreAire>();

        Mate = Asset("Mate");
        Mate.AddComponent<SpriteRenderer>().sprite = new Sprite("Mate");

        ScriptAlRomper = Asset("AlRomper").AddComponent<AlRomper>();
    }

    static void Menu()
    {
        Camara();
        GameObject menu = Objeto("Menu", null, true);
        var fuente = menu.AddComponent<AudioSource>();
        var barras = menu.AddComponent<BarrasMenu>();
        var empezar = menu.AddComponent<Empezar>();
        var idioma = menu.AddComponent<CambioIdiomaMenuP>();
        var volumen = menu.AddComponent<BarraVolumenMenuP>();
        barras.BarraIzqAb = Barra("BarraIzqAb", menu.transform);
        barras.BarraDerAr = Barra("BarraDerAr", menu.transform);
        GameObject panel = Objeto("Panel", menu.transform, true);
        barras.Menu = Rect(panel);

        Button start = Boton("Start", panel.transform, empezar.CambiarAZona1);
        Button exit = Boton("Exit", panel.transform, null);
        var salir = exit.gameObject.AddComponent<BotonSalir>();
        salir.reproductor = fuente;
        salir.audioSalir = new AudioClip("Salir");
        exit.onClick.AddListener(salir.SalirDelJuego);
        Button cambio = Boton("Idioma", panel.transform, idioma.CambiarIdiomaGeneral);
        idioma.empezar = Texto("Texto", start.transform, "Start");
        idioma.salir = Texto("Texto", exit.transform, "Exit");
        idioma.idioma = Texto("Texto", cambio.transform, "EN");
        volumen.sliderVol = Deslizador("Volumen", panel.transform, 0, 1, 0);

        empezar.menuAnimator = panel.AddComponent<Animator>();
        empezar.startAnimator = start.gameObject.AddComponent<Animator>();
        empezar.exitAnimator = exit.gameObject.AddComponent<Animator>();
        empezar.IdiomaAnimator = cambio.gameObject.AddComponent<Animator>();
        empezar.volumenScript = volumen;
        empezar.reproductor = fuente;
        empezar.AudioPlay = new AudioClip("Empezar");
    }

    /// <summary>
    /// A wall whose collider lies wholly outside the square's edge, where GUIScript puts the
    /// wall: 2 units thick, so fast bodies meet it.
    /// </summary>
    static GameObject Pared(string nombre, Transform padre, Vector2 afuera)
    {
        GameObject g = Objeto(nombre, padre);
        g.tag = "Paredes";
        g.AddComponent<BoxCollider2D>().offset = afuera * 0.5f;
        g.transform.localScale = afuera.x != 0 ? new Vector3(2, 25, 1) : new Vector3(25, 2, 1);
        return g;
    }

    /// <summary>
    /// Scenes 1 and 2. ScriptStatic's root outlives scene loads and a later copy destroys itself,
    /// so everything its fields reach lives under it.
    /// </summary>
    static void Zona()
    {
        Camara();
        Objeto("Ticker").AddComponent<Ticker>();

        GameObject raiz = Objeto("ScriptStatic");
        var st = raiz.AddComponent<ScriptStatic>();
        Sonidos(raiz);
        st.SourceUniversal = Objeto("SourceUniversal", raiz.transform).AddComponent<AudioSource>();
        st.Cuadrado = Cuadrado;
        st.Pelota = Pelota;
        st.Cuerda = Cuerda;
        st.Pin = Pin;
        st.Agua = Agua;
        st.AguaSpriteShape = AguaSpriteShape;
        st.PelotaQSeAgranda = PelotaQSeAgranda;
        st.PixelSpawner = PixelSpawner;

        GameObject gColocador = Objeto("Colocador", raiz.transform);
        var col = gColocador.AddComponent<Colocador>();
        col.size = 1;
        col.reproductor = Sonidos(gColocador);
        st.colocador = col;

        var arena = Objeto("ColocarArena", raiz.transform).AddComponent<ColocarArena>();
        arena.Pixel = Pixel;
        arena.DustGolpe = new AudioClip("DustGolpe");
        arena.PixelesPorLado = 50;
        st.colocarArena = arena;

        var cg = Objeto("CargarGuardar", raiz.transform).AddComponent<CargarGuardar>();
        st.cargarGuardar = cg;

        var arrastrar = Objeto("Arrastrar", raiz.transform).AddComponent<ArrastrarYTirar2>();
        arrastrar.AgarrePrefab = Agarre;
        arrastrar.ScriptParaCuerda = ScriptAlRomper;
        GameObject paredes = Objeto("Paredes", raiz.transform);
        arrastrar.Paredes = paredes;
        st.ParedDer = Pared("ParedDer", paredes.transform, new Vector2(1, 0));
        st.ParedIzq = Pared("ParedIzq", paredes.transform, new Vector2(-1, 0));
        st.Techo = Pared("Techo", paredes.transform, new Vector2(0, 1));
        st.Suelo = Pared("Suelo", paredes.transform, new Vector2(0, -1));

        GameObject canvas = Objeto("Canvas", raiz.transform, true);
        var gui = canvas.AddComponent<GUIScript>();
        canvas.AddComponent<Animator>();
        cg.guiScript = gui;
        col.guiscript = gui;
        gui.Suelo = st.Suelo;
        gui.Techo = st.Techo;
        gui.ParedIzq = st.ParedIzq;
        gui.ParedDer = st.ParedDer;
        gui.BarraIzqAb = Barra("BarraIzqAb", canvas.transform);
        gui.BarraDerAr = Barra("BarraDerAr", canvas.transform);
        gui.FakeBarraIzqAb = Barra("FakeBarraIzqAb", canvas.transform, true);
        gui.FakeBarraDerAr = Barra("FakeBarraDerAr", canvas.transform, true);

        GameObject botones = Objeto("Botones", canvas.transform, true);
        GameObject cubos = Objeto("CubosCajas", botones.transform, true);
        Rect(cubos).sizeDelta = new Vector2(150, 1000);
        cubos.AddComponent<VerticalLayoutGroup>();
        gui.Botones = botones;
        col.ListaBotones = cubos;
        Rect(Boton("Pelota", cubos.transform, col.BotonBall, "Ball", "Pelota").gameObject).sizeDelta = new Vector2(150, 150);
        Rect(Boton("Cuadrado", cubos.transform, col.BotonSquare, "Square", "Cuadrado").gameObject).sizeDelta = new Vector2(150, 150);
        Rect(Boton("Cuerda", cubos.transform, col.BotonRope, "Rope", "Cuerda").gameObject).sizeDelta = new Vector2(150, 150);
        Rect(Boton("Pin", cubos.transform, col.BotonPin, "Pin", "Alfiler").gameObject).sizeDelta = new Vector2(150, 150);
        Rect(Boton("Agua", cubos.transform, col.BotonLiquido, "Liquid", "Líquido").gameObject).sizeDelta = new Vector2(150, 150);
        Rect(Boton("Polvo", cubos.transform, col.BotonPolvo, "Dust", "Polvo").gameObject).sizeDelta = new Vector2(150, 150);

        Button remover = Boton("Remover", canvas.transform, col.BotonRemover, "Remove", "Quitar");
        col.BRemover = remover;
        gui.BotonRemover = remover.gameObject;

        GameObject zonas = Objeto("CambioDeZona", canvas.transform, true);
        col.bzBlanca = Boton("ZonaBlanca", zonas.transform, col.CambioClaro);
        col.bzOscura = Boton("ZonaNegra", zonas.transform, col.CambioOscuro);
        gui.CambioDeZona = zonas;

        GameObject propiedades = Objeto("Propiedades", canvas.transform, true);
        col.slider = Deslizador("Tamaño", propiedades.transform, 1, 10, 1);
        Boton("BorrarTodo", propiedades.transform, col.BotonBorrarTodo);
        Boton("Idioma", propiedades.transform, col.CambiarIdiomaGeneral);
        Idiomas(propiedades, "Size", "Tamaño");
        col.Propiedades = propiedades;
        gui.Propiedades = propiedades;

        Button pistas = Boton("Pistas", canvas.transform, col.activarBoolPista);
        col.BPista = pistas;
        gui.Pistas = pistas.gameObject;

        GameObject zonaPistas = Objeto("PistasZona", canvas.transform, true);
        gui.PistasZona = zonaPistas;
        GameObject Pista(string nombre, string ingles, string espanol)
        {
            GameObject g = Oculto(nombre, zonaPistas.transform);
            Idiomas(g, ingles, espanol);
            return g;
        }
        col.PistaGeneral = Pista("PistaGeneral", "Pick a tool, then click in the box.", "Elige una herramienta y haz clic en la caja.");
        col.PistaBall = Pista("PistaBall", "Throw balls at each other or at the walls.", "Lanza pelotas entre sí o contra las paredes.");
        col.PistaSquare = Pista("PistaSquare", "Right click a square beside another to join them.", "Clic derecho en un cuadrado junto a otro para unirlos.");
        col.PistaRope = Pista("PistaRope", "Pull a rope apart to break it.", "Estira una cuerda para romperla.");
        col.PistaPin = Pista("PistaPin", "Right click a held pin to pin it.", "Clic derecho en un alfiler para clavarlo.");
        col.PistaDust = Pista("PistaDust", "Drag to pour dust.", "Arrastra para echar polvo.");
        col.PistaLiquid = Pista("PistaLiquid", "Click to pour liquid.", "Haz clic para echar líquido.");
        col.PistaBlackZone = Pista("PistaBlackZone", "Grow a ball big enough.", "Agranda mucho una pelota.");
        col.PistaSquareCel = Pista("PistaSquareCel", "Touch with two fingers to join squares.", "Toca con dos dedos para unir cuadrados.");
        col.PistaRopeCel = Pista("PistaRopeCel", "Pull a rope apart with your finger.", "Estira una cuerda con el dedo.");
        col.PistaPinCel = Pista("PistaPinCel", "Touch a held pin with two fingers.", "Toca un alfiler con dos dedos.");

        GameObject Consejos(string nombre, bool oculto)
        {
            GameObject g = oculto ? Oculto(nombre, canvas.transform) : Objeto(nombre, canvas.transform, true);
            g.AddComponent<Image>();
            g.AddComponent<Animator>();
            for (int i = 1; i <= 4; i++)
            {
                GameObject consejo = Oculto("Consejo" + i, g.transform);
                consejo.AddComponent<Image>();
                Idiomas(consejo, "Tip " + i, "Consejo " + i);
            }
            return g;
        }
        col.consejos = gui.Consejos = Consejos("Consejos", false);
        col.consejosCel = gui.consejosCel = Consejos("ConsejosCel", true);

        GameObject zonaTest = Objeto("ZonaTest", canvas.transform, true);
        Idiomas(zonaTest, "Test zone", "Zona de pruebas");
        col.ZonaTest = zonaTest;

        Button pausa = Boton("BotonPausa", canvas.transform, col.PausarJuego);
        col.BotonPausa = gui.BotonPausa = pausa.gameObject;

        GameObject menuPausa = Oculto("MenuPausa", canvas.transform);
        var teclas = menuPausa.AddComponent<ConjuntodeTeclas>();
        Sonidos(menuPausa);
        var salir = menuPausa.AddComponent<BotonSalir>();
        salir.reproductor = menuPausa.GetComponent<AudioSource>();
        salir.audioSalir = new AudioClip("Salir");
        col.MenuPausa = gui.Pausa = menuPausa;
        Idiomas(Objeto("Titulo", menuPausa.transform, true), "Paused", "Pausa");
        Boton("Reanudar", menuPausa.transform, col.ReanudarJuego, "Resume", "Reanudar");
        Boton("Salir", menuPausa.transform, salir.SalirDelJuego, "Exit", "Salir");
        Slider volumen = Deslizador("Volumen", menuPausa.transform, 0, 1, 0);
        volumen.gameObject.AddComponent<BarraVolumen>().sliderVol = volumen;
        Idiomas(volumen.gameObject, "Volume", "Volumen");
        var spawn = Oculto("SpawnMate", menuPausa.transform).AddComponent<SpawnMate>();
        spawn.mate = Mate;
        teclas.spawnMate = spawn;
        GameObject zonaBorrar = Oculto("ZonaBorrar", menuPausa.transform);
        teclas.ZonaBorrar = zonaBorrar;
        zonaBorrar.AddComponent<ParpadearAlgo>().Objeto = Texto("Enter", zonaBorrar.transform, "Enter").gameObject;
        Boton("Borrar", zonaBorrar.transform, teclas.BorrarTodoProgreso);
        var activar = canvas.AddComponent<ActivarDesactivar>();
        Boton("Cancelar", zonaBorrar.transform, activar.CerrarObjeto);
        Idiomas(zonaBorrar, "Erase all progress?", "¿Borrar todo el progreso?");
        activar.Objeto = zonaBorrar;
        activar.Pista = col.PistaGeneral;
        activar.PistaSecundaria = col.PistaBlackZone;
        Boton("Ayuda", canvas.transform, activar.AlternarPista);
        Boton("AyudaZona", canvas.transform, activar.AlternarPistaSecundaria);
    }

    /// <summary>
    /// Scene 3: the scripts that no other script or scene reaches.
    /// </summary>
    static void Pruebas()
    {
        Camara();
        GameObject pelota = Objeto("PelotaArrastrable");
        pelota.transform.position = new Vector3(0, 2, 0);
        pelota.AddComponent<CircleCollider2D>();
        pelota.AddComponent<Rigidbody2D>();
        pelota.AddComponent<DragAndTrowpelota>();

        GameObject hueco = Objeto("CuadradoHueco");
        Objeto("AbajoDer", hueco.transform).transform.localPosition = new Vector3(-2, -3, 0);
        Objeto("AbajoIzq", hueco.transform).transform.localPosition = new Vector3(-4, -3, 0);
        Objeto("ArribaIzq", hueco.transform).transform.localPosition = new Vector3(-4, -1, 0);
        Objeto("ArribaDer", hueco.transform).transform.localPosition = new Vector3(-2, -1, 0);
        hueco.AddComponent<CuadradohuecoShape>();

        GameObject hexagono = Objeto("Hexagono");
        hexagono.transform.position = new Vector3(3, -2, 0);
        GameObject forma = Objeto("Forma", hexagono.transform);
        var hexa = hexagono.AddComponent<HexagonSpriteShape>();
        hexa.spriteShapeController = forma.AddComponent<SpriteShapeController>();
        forma.AddComponent<SpriteShapeRenderer>();
        for (int i = 0; i < 6; i++)
        {
            double angulo = i * System.Math.PI / 3;
            Objeto("Punto " + (i + 1), hexagono.transform).transform.localPosition = new Vector3((float)System.Math.Cos(angulo), (float)System.Math.Sin(angulo), 0);
        }

        GameObject muestra = Objeto("Muestra", null, true);
        var ejemplo = muestra.AddComponent<DropdownSample>();
        var sin = Objeto("SinMarcador", muestra.transform, true).AddComponent<TMP_Dropdown>();
        var con = Objeto("ConMarcador", muestra.transform, true).AddComponent<TMP_Dropdown>();
        con.value = -1;
        Poner(ejemplo, "text", Texto("Texto", muestra.transform, ""));
        Poner(ejemplo, "dropdownWithoutPlaceholder", sin);
        Poner(ejemplo, "dropdownWithPlaceholder", con);
        Boton("Enviar", muestra.transform, ejemplo.OnButtonClick);
    }
}
