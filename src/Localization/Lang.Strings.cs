/*
 * Builds the program's table of user-facing text in every language it offers. One private method,
 * Build, calls Add once per message key and passes that key followed by six translations. In every
 * call the order is Chinese, English, Japanese, German, French, Spanish, so a string's language is
 * set only by its position in the argument list. Keys are grouped by prefix according to where the
 * text appears: the main window, the tray icon, the self-test, licensing, and error reports. Some
 * texts hold numbered placeholders such as {0} and {1}, and every translation of such a key keeps
 * the same set of numbers.
 */
namespace Glide.Localization
{
    public static partial class Lang
    {
        /// <summary>
        /// Registers all strings in a single pass. It takes no input and returns nothing, so its
        /// whole effect is the sequence of Add calls below. To add a key, write one more Add call
        /// with all six texts in the fixed order. A text that is not yet translated still has to
        /// fill its slot, because nothing but its position tells which language it belongs to.
        /// </summary>
        private static void Build()
        {
            // The name is the same in all six slots and is not translated, but each slot is still
            // filled so that every language gets a value.
            Add("App_Name", "WELVIZA Glide", "WELVIZA Glide", "WELVIZA Glide", "WELVIZA Glide", "WELVIZA Glide", "WELVIZA Glide");
            // The tagline is a short slogan. Each language rewords it freely instead of
            // translating it word for word.
            Add("App_Tagline", "菜单不再躲你", "Menus that don't dodge.", "メニューは逃げない。", "Menüs, die nicht ausweichen.", "Des menus qui ne s'esquivent plus.", "Menús que no se escapan.");

            // The main window's status headline has three states: on, paused, and a stopped text
            // further down. The stopped text goes with the licence messages that explain why
            // guidance is off.
            Add("Main_StatusOn", "已开启", "Glide is on", "オン", "Aktiv", "Activé", "Activado");
            Add("Main_StatusOff", "已暂停", "Paused", "一時停止", "Pausiert", "En pause", "En pausa");
            // These subtitle texts pair with the two status headlines above. The "on" text
            // describes the guidance in words, so it must be kept in step by hand if that
            // described behaviour changes.
            Add("Main_SubOn", "光标斜着走向二级菜单时，先横着滑出去，再竖着落下来。", "Head for a submenu diagonally and the pointer slides out along the row first, then drops straight down.", "サブメニューへ斜めに動かすと、まず横に抜けてから縦に降ります。", "Bewegen Sie sich diagonal zum Untermenü, gleitet der Zeiger erst seitlich hinaus und fällt dann gerade nach unten.", "Visez un sous-menu en diagonale : le pointeur sort d'abord latéralement, puis descend droit.", "Vaya en diagonal hacia un submenú: el puntero sale primero en horizontal y luego baja en vertical.");
            Add("Main_SubOff", "导流已停止，菜单恢复成原来的样子。", "Glide is paused. Menus behave exactly as before.", "一時停止中。メニューは元の動きに戻ります。", "Pausiert. Menüs verhalten sich wie zuvor.", "En pause. Les menus se comportent comme avant.", "En pausa. Los menús se comportan como siempre.");
            // {0} is the count of saved submenus, and the hint on the next key says what one count
            // means. The placeholder sits in a different place in each language. With 12, English
            // reads "12 submenus saved", German reads "12× bewahrt", and the Chinese text puts the
            // number in the middle of the phrase. Numbered slots make this possible.
            Add("Main_Rescues", "已导流 {0} 次", "{0} submenus saved", "{0} 回キープ", "{0}× bewahrt", "{0} sous-menus sauvés", "{0} submenús salvados");
            Add("Main_RescuesHint", "每保住一个本该被关掉的子菜单算一次", "One count each time a submenu would otherwise have closed", "閉じかけたサブメニューを救うたびに 1 回", "Jedes Mal gezählt, wenn ein Untermenü sonst geschlossen wäre", "Compté chaque fois qu'un sous-menu se serait fermé", "Se cuenta cada vez que un submenú se habría cerrado");

            // These two button texts match Tray_Enable and Tray_Disable word for word. They are
            // still separate keys, so the window and the tray menu can be reworded on their own
            // without affecting each other.
            Add("Main_Enable", "开启导流", "Turn on", "オンにする", "Einschalten", "Activer", "Activar");
            Add("Main_Disable", "暂停导流", "Pause", "一時停止", "Pausieren", "Mettre en pause", "Pausar");
            // The switch label and its hint. The hint promises that turning the switch off brings
            // back the stock Windows behaviour at once.
            Add("Main_Switch", "导流开关", "Glide switch", "導流スイッチ", "Gleiten-Schalter", "Interrupteur", "Interruptor");
            Add("Main_SwitchHint", "关掉之后，菜单立刻恢复成系统原来的样子。", "Turn it off and menus go back to Windows' own behaviour.", "オフにすると、メニューは Windows 本来の動きに戻ります。", "Ausgeschaltet verhalten sich Menüs wieder wie von Windows gewohnt.", "Désactivé, les menus retrouvent le comportement de Windows.", "Al desactivarlo, los menús vuelven al comportamiento de Windows.");

            // The strength setting has three levels, and each has a label key and a Desc key. The
            // middle level's key is Main_Normal, but its English label is "Standard". The
            // descriptions run from "only when nearly stopped" to "anything but a quick flick",
            // which matches the hint that a stronger setting steps in sooner.
            Add("Main_Strength", "手感", "Strength", "強さ", "Stärke", "Intensité", "Intensidad");
            Add("Main_StrengthHint", "越强，接手得越早", "The stronger, the sooner it steps in", "強いほど早く介入します", "Je stärker, desto früher greift es ein", "Plus c'est fort, plus il intervient tôt", "Cuanto más fuerte, antes interviene");
            Add("Main_Light", "轻", "Light", "弱", "Leicht", "Doux", "Suave");
            Add("Main_LightDesc", "只在几乎停顿时接手", "Only when you nearly stop", "ほぼ止まったときだけ", "Nur wenn Sie fast stehen", "Seulement si vous ralentissez presque à l'arrêt", "Solo si casi se detiene");
            Add("Main_Normal", "标准", "Standard", "標準", "Standard", "Standard", "Estándar");
            // The "(recommended)" marker is part of the text itself. Each language writes it in
            // its own form and brackets, so moving the recommendation to another level means
            // editing all six strings of two keys.
            Add("Main_NormalDesc", "小心翼翼地慢移时接手（推荐）", "Steps in when you slow down to aim (recommended)", "慎重にゆっくり動かすとき（推奨）", "Wenn Sie langsam und genau zielen (empfohlen)", "Quand vous ralentissez pour viser (recommandé)", "Cuando baja la velocidad para apuntar (recomendado)");
            Add("Main_Strong", "强", "Strong", "強", "Stark", "Fort", "Fuerte");
            Add("Main_StrongDesc", "只要不是快速甩动就接手", "Steps in for anything but a quick flick", "素早く振らない限り", "Bei allem außer einem schnellen Schnippen", "Sauf pour un geste très rapide", "Salvo en un movimiento muy rápido");

            // The explanatory section has one heading key and then three numbered title/body
            // pairs, How1 to How3. Each number pairs one title with one body.
            Add("Main_How", "它到底改了什么", "What it actually changes", "何を変えているのか", "Was es tatsächlich ändert", "Ce qu'il change vraiment", "Qué cambia en realidad");
            Add("Main_How1Title", "你越慢，越容易丢", "Slower is lossier", "ゆっくりほど失敗しやすい", "Langsamer ist fehleranfälliger", "Plus vous ralentissez, plus vous perdez", "Cuanto más lento, más se pierde");
            // The body texts are long single literals. The dashes and the Japanese and Chinese
            // punctuation are ordinary characters inside the string, so nothing needs escaping
            // here.
            Add("Main_How1Body", "快速甩动时系统会合并鼠标消息，中间的兄弟项根本没被看见；一旦小心地慢慢移，每一帧都被处理，子菜单就被旁边的项抢走。", "A quick flick gets merged into fewer mouse messages, so the items in between are never seen. Move slowly and every frame is processed — the item next door takes the submenu away.", "素早く振るとマウスメッセージがまとめられ、途中の項目は見られません。慎重にゆっくり動かすと一コマずつ処理され、隣の項目にサブメニューを奪われます。", "Beim schnellen Schnippen werden Mausmeldungen zusammengefasst, die Zwischenpunkte sieht das Menü nie. Wer langsam zieht, wird Bild für Bild verarbeitet – und der Nachbareintrag übernimmt das Untermenü.", "Un geste rapide est fusionné en moins de messages : les éléments intermédiaires ne sont jamais vus. Ralentissez, et chaque image est traitée — l'élément voisin vous prend le sous-menu.", "Un gesto rápido se fusiona en menos mensajes y los elementos intermedios nunca se ven. Si va despacio, cada fotograma se procesa y el elemento vecino le quita el submenú.");
            Add("Main_How2Title", "只掰路径，不动菜单", "It bends the path, not the menu", "経路だけ曲げる", "Es biegt den Weg, nicht das Menü", "Il courbe le trajet, pas le menu", "Dobla el trayecto, no el menú");
            // This body explains the column, row and right-edge rule in plain words. It should
            // stay consistent with How3Body, which lists the moves that are left alone.
            Add("Main_How2Body", "光标还没走出父菜单这一列时，先把它按在这一行上；等它横着滑出菜单右边界，再放开竖直方向。全程不擦过任何一个兄弟项。", "While the pointer is still inside the parent menu's column it is held on that row; once it clears the menu's right edge, the vertical direction is released. No sibling item is ever crossed.", "ポインタが親メニューの列にいる間はその行に留め、右端を越えたら縦方向を解放します。隣の項目は一切通りません。", "Solange der Zeiger in der Spalte des Elternmenüs ist, bleibt er auf dieser Zeile; sobald er den rechten Rand passiert, wird die Senkrechte freigegeben. Kein Nachbareintrag wird überstrichen.", "Tant que le pointeur reste dans la colonne du menu parent, il est maintenu sur sa ligne ; dès qu'il dépasse le bord droit, la verticale est libérée. Aucun élément voisin n'est traversé.", "Mientras el puntero está en la columna del menú padre se mantiene en su fila; al pasar el borde derecho se libera la vertical. Nunca roza un elemento vecino.");
            Add("Main_How3Title", "该放手就放手", "It lets go when it should", "離すときは離す", "Es lässt los, wenn es soll", "Il lâche quand il faut", "Suelta cuando debe");
            Add("Main_How3Body", "只在你放慢时接手。快速甩动、往左退回上一层、本来就在子菜单里移动，一律不干预。", "It only steps in when you slow down. A quick flick, a retreat to the left, or movement already inside the submenu is left alone.", "遅い動きのときだけ介入します。素早い振り、左へ戻る動き、すでにサブメニュー内の移動には干渉しません。", "Es greift nur bei langsamer Bewegung ein. Schnelles Schnippen, Zurückweichen nach links oder Bewegung im Untermenü bleiben unberührt.", "Il n'intervient que si vous ralentissez. Un geste rapide, un retour vers la gauche ou un déplacement déjà dans le sous-menu n'est pas touché.", "Solo interviene si baja la velocidad. Un gesto rápido, volver a la izquierda o moverse ya dentro del submenú no se tocan.");

            // The arguments are split one per line only for length; the six-slot order stays the
            // same. Quotation marks differ by language: curly quotes in English, corner brackets
            // in Chinese and Japanese, „…“ in German, guillemets in French and Spanish. These are
            // literal characters inside the C# strings, not delimiters, so they need no escapes.
            Add("Main_Known", "只对 Windows 自带的弹出菜单生效：右键菜单里的「显示更多选项」、菜单栏、任务栏菜单。程序自己画的菜单，以及以管理员身份运行的窗口，都不在范围内。",
                "Works with Windows' own popup menus — “Show more options”, menu bars and taskbar menus. Menus an app draws itself, and windows running as administrator, are out of scope.",
                "Windows 標準のポップアップメニュー（「その他のオプションを表示」、メニューバー、タスクバー）が対象です。アプリ独自のメニューや管理者として実行中のウィンドウは対象外です。",
                "Gilt für die eigenen Popupmenüs von Windows – „Weitere Optionen“, Menüleisten und Taskleistenmenüs. Selbst gezeichnete Menüs und Fenster mit Administratorrechten sind ausgenommen.",
                "Concerne les menus contextuels de Windows — « Afficher plus d'options », barres de menus, menus de la barre des tâches. Les menus dessinés par une application et les fenêtres exécutées en administrateur sont hors périmètre.",
                "Funciona con los menús propios de Windows: «Mostrar más opciones», barras de menú y menús de la barra de tareas. Los menús dibujados por la propia aplicación y las ventanas ejecutadas como administrador quedan fuera.");

            // This note matches the Main_Close button text further down, which hides the window to
            // the tray instead of quitting.
            Add("Main_KeepInTray", "关掉窗口不会退出，程序还留在托盘里。", "Closing this window keeps Glide running in the tray.", "ウィンドウを閉じても終了しません。タスクトレイに残ります。", "Das Schließen dieses Fensters beendet Glide nicht – es bleibt im Infobereich.", "Fermer cette fenêtre ne quitte pas Glide : il reste dans la zone de notification.", "Cerrar esta ventana no cierra Glide: sigue en la bandeja.");
            Add("Main_Language", "语言", "Language", "言語", "Sprache", "Langue", "Idioma");
            Add("Main_Site", "官网", "Website", "ウェブサイト", "Website", "Site web", "Sitio web");
            Add("Main_SelfTest", "自检", "Self-test", "セルフテスト", "Selbsttest", "Auto-test", "Autodiagnóstico");
            // {0} is filled with the version text, for example "Version {0}" becomes "Version 2.1"
            // when given "2.1". Spanish spells the word with an accent, so the slots differ even
            // where the languages look alike.
            Add("Main_Version", "版本 {0}", "Version {0}", "バージョン {0}", "Version {0}", "Version {0}", "Versión {0}");
            Add("Main_Close", "收进托盘", "Hide to tray", "トレイにしまう", "In den Infobereich", "Réduire dans la zone de notification", "Ocultar en la bandeja");

            // The tray menu texts. Their enable and pause items repeat the main window's wording
            // under their own keys.
            Add("Tray_Open", "打开设置", "Open settings", "設定を開く", "Einstellungen öffnen", "Ouvrir les réglages", "Abrir ajustes");
            Add("Tray_Enable", "开启导流", "Turn on", "オンにする", "Einschalten", "Activer", "Activar");
            Add("Tray_Disable", "暂停导流", "Pause", "一時停止", "Pausieren", "Mettre en pause", "Pausar");
            Add("Tray_Exit", "退出", "Exit", "終了", "Beenden", "Quitter", "Salir");
            // The tray status line has three states, like the main window: on, paused, and a third
            // for the licence-blocked case. The third is worded as "not licensed" in English and
            // "needs activation" in the other languages.
            Add("Tray_StatusOn", "状态：已开启", "Status: on", "状態：オン", "Status: aktiv", "État : activé", "Estado: activado");
            Add("Tray_StatusOff", "状态：已暂停", "Status: paused", "状態：一時停止", "Status: pausiert", "État : en pause", "Estado: en pausa");
            Add("Tray_StatusStopped", "状态：待激活", "Status: not licensed", "状態：要認証", "Status: nicht lizenziert", "État : à activer", "Estado: sin licencia");
            // The tooltip joins the product name and the state with a middle dot inside one
            // literal. Renaming the product therefore means editing these strings as well as
            // App_Name.
            Add("Tray_TipOn", "WELVIZA Glide · 已开启", "WELVIZA Glide · on", "WELVIZA Glide · オン", "WELVIZA Glide · aktiv", "WELVIZA Glide · activé", "WELVIZA Glide · activado");
            Add("Tray_TipOff", "WELVIZA Glide · 已暂停", "WELVIZA Glide · paused", "WELVIZA Glide · 一時停止", "WELVIZA Glide · pausiert", "WELVIZA Glide · en pause", "WELVIZA Glide · en pausa");
            // This first-run notice tells the user to right-click the tray icon. The action it
            // names has to match what the tray menu keys above offer, which is pausing and
            // exiting.
            Add("Tray_FirstRun", "已驻留在托盘。右键图标可以暂停或退出。", "Glide is running in the tray. Right-click the icon to pause or exit.", "タスクトレイに常駐しています。アイコンを右クリックで一時停止や終了ができます。", "Glide läuft im Infobereich. Rechtsklick auf das Symbol zum Pausieren oder Beenden.", "Glide est dans la zone de notification. Clic droit sur l'icône pour mettre en pause ou quitter.", "Glide está en la bandeja. Clic derecho en el icono para pausar o salir.");

            // Test_Title has the same text as Main_SelfTest, but the two keys are kept apart. The
            // warning below states a fixed duration and count, about ten seconds and two menus,
            // inside the text itself, so it has to be edited by hand if the test changes.
            Add("Test_Title", "自检", "Self-test", "セルフテスト", "Selbsttest", "Auto-test", "Autodiagnóstico");
            Add("Test_Quiet", "自检会接管鼠标、弹出两个测试菜单，大约十秒。期间请不要碰鼠标。", "The self-test takes over the mouse and opens two test menus for about ten seconds. Keep your hands off the mouse.", "セルフテストはマウスを操作し、テスト用メニューを 2 つ開きます（約 10 秒）。マウスに触れないでください。", "Der Selbsttest steuert die Maus und öffnet zwei Testmenüs (etwa zehn Sekunden). Bitte die Maus nicht anfassen.", "L'auto-test pilote la souris et ouvre deux menus de test pendant une dizaine de secondes. Ne touchez pas à la souris.", "La prueba controla el ratón y abre dos menús de prueba durante unos diez segundos. No toque el ratón.");
            Add("Test_Running", "正在自检…", "Running…", "実行中…", "Läuft …", "En cours…", "En curso…");
            Add("Test_Pass", "通过", "Passed", "合格", "Bestanden", "Réussi", "Correcto");
            Add("Test_Fail", "未通过", "Failed", "不合格", "Fehlgeschlagen", "Échoué", "Fallido");
            // Each \n is the C# line-feed escape, so the finished message has a blank line before
            // {0} and another before the report line. {0} and {1} stay in that order in every
            // language, so the same two arguments fit all six.
            Add("Test_Done", "自检完成。\n\n{0}\n\n报告：{1}", "Self-test finished.\n\n{0}\n\nReport: {1}", "セルフテスト完了。\n\n{0}\n\nレポート：{1}", "Selbsttest beendet.\n\n{0}\n\nBericht: {1}", "Auto-test terminé.\n\n{0}\n\nRapport : {1}", "Prueba terminada.\n\n{0}\n\nInforme: {1}");

            // ── License
            Add("Main_License", "授权", "License", "ライセンス", "Lizenz", "Licence", "Licencia");
            // {0} is the number of trial days left; with 3, English shows "Trial · 3 days left".
            // The hint text and Lic_Lead write the trial length as a literal 7 in each language. A
            // different trial length means editing those strings too.
            Add("Main_BadgeTrial", "试用 · 剩 {0} 天", "Trial · {0} days left", "試用 · 残り {0} 日", "Test · {0} Tage", "Essai · {0} j", "Prueba · {0} días");
            Add("Main_BadgePro", "已激活", "Activated", "認証済み", "Aktiviert", "Activée", "Activada");
            Add("Main_BadgeBlocked", "需激活", "Activate", "要認証", "Aktivieren", "À activer", "Activar");
            Add("Main_BadgeHintTrial", "7 天试用中，功能完整。", "In the 7-day trial. Everything works.", "7 日間の試用中です（全機能）。", "Im 7-Tage-Test, alles freigeschaltet.", "Essai de 7 jours, toutes les fonctions sont actives.", "Prueba de 7 días, todo activo.");
            Add("Main_BadgeHintPro", "已激活，感谢支持。", "Licensed. Thank you.", "認証済み。ありがとうございます。", "Lizenziert. Danke.", "Licence activée. Merci.", "Con licencia. Gracias.");
            // This hint tells the user to click in order to activate. It covers two causes, an
            // ended trial and an invalid licence, in one sentence, while the subtitle keys below
            // split them.
            Add("Main_BadgeHintBlocked", "试用已结束或授权失效，导流已停止。点这里激活。", "Trial over or license invalid — guidance is stopped. Click to activate.", "試用終了または認証無効のため停止中。クリックして認証。", "Test beendet oder Lizenz ungültig – gestoppt. Zum Aktivieren klicken.", "Essai terminé ou licence invalide : arrêté. Cliquez pour activer.", "Prueba terminada o licencia no válida: detenido. Haz clic para activar.");
            Add("Main_StatusStopped", "已停止", "Stopped", "停止中", "Gestoppt", "Arrêté", "Detenido");
            // Three subtitles explain why guidance stopped: the trial ended, the licence is
            // invalid, or the server could not be reached for {0} days. The last one quotes the
            // Lic_Verify button label in each language, so renaming that button means updating
            // this text to match.
            Add("Main_SubTrialEnded", "试用结束了，导流已经停下。填上购买邮件里的授权码就能立刻恢复。",
                "The trial is over, so guidance is off. Paste the key from your purchase email and it resumes at once.",
                "試用が終了したため停止しました。購入メールのキーを入力すればすぐ戻ります。",
                "Der Test ist vorbei, daher ist der Gleitmodus aus. Schlüssel aus der Kauf-Mail einfügen – und es läuft sofort weiter.",
                "L'essai est terminé, le guidage est arrêté. Collez la clé reçue par e-mail pour reprendre aussitôt.",
                "La prueba terminó y el guiado está parado. Pega la clave del correo y se reanuda al instante.");
            Add("Main_SubInvalidLic", "授权已失效（已退款、已解绑或已到期），导流停下了。",
                "This license is no longer valid — refunded, released or expired. Guidance is off.",
                "認証が無効になりました（返金・解除・期限切れ）。停止しています。",
                "Die Lizenz ist nicht mehr gültig – erstattet, freigegeben oder abgelaufen. Gestoppt.",
                "Licence invalide : remboursée, libérée ou expirée. Guidage arrêté.",
                "Licencia no válida: reembolsada, liberada o caducada. Guiado detenido.");
            Add("Main_SubUnverified", "已经 {0} 天连不上授权服务器，导流停下了。联网后点「立即联网验证」即可恢复。",
                "The license server has been unreachable for {0} days, so guidance is off. Go online and choose Verify now.",
                "ライセンスサーバーに {0} 日以上つながっていないため停止しています。接続後に「今すぐ確認」を押すと戻ります。",
                "Der Lizenzserver war {0} Tage nicht erreichbar, daher ist der Gleitmodus aus. Online gehen und „Jetzt prüfen“ wählen.",
                "Le serveur de licences est injoignable depuis {0} jours : le guidage est arrêté. Reconnectez-vous puis choisissez « Vérifier maintenant ».",
                "No se pudo contactar con el servidor de licencias durante {0} días, así que el guiado está parado. Conéctate y elige «Verificar ahora».");

            // The licence dialog texts. Lic_Title repeats Main_License under a separate key.
            Add("Lic_Title", "授权", "License", "ライセンス", "Lizenz", "Licence", "Licencia");
            Add("Lic_Lead", "装上就是 7 天全功能试用，不用先买。买断后把邮件里的授权码粘进来，这台电脑永久解锁。",
                "Glide runs fully for 7 days, no purchase needed to try it. After buying, paste the key from your email and this computer is unlocked for good.",
                "まず 7 日間は全機能で試せます。購入後はメールのキーを貼れば、この PC が永続的に使えます。",
                "Glide läuft 7 Tage lang vollständig, ohne Kauf. Nach dem Kauf den Schlüssel aus der E-Mail einfügen – dieser PC ist dauerhaft freigeschaltet.",
                "Glide fonctionne à plein pendant 7 jours, sans achat. Après l'achat, collez la clé reçue par e-mail : cet ordinateur est débloqué définitivement.",
                "Glide funciona al completo 7 días, sin comprar. Tras la compra, pega la clave del correo y este equipo queda desbloqueado para siempre.");
            Add("Lic_Status", "当前状态", "Status", "現在の状態", "Status", "État", "Estado");
            Add("Lic_Machine", "本机机器码", "Machine code", "この PC のマシンコード", "Maschinencode", "Code machine", "Código de equipo");
            // This note says activation sends the machine code with the key and takes one device
            // slot, and that releasing the code frees the slot. It agrees with the Lic_Limit and
            // Lic_Released messages further down.
            Add("Lic_MachineNote", "激活时和授权码一起发给服务器，占一个设备名额。解绑后名额释放，可以换另一台电脑。",
                "Sent with the key when you activate; it takes one device slot. Release it to move to another computer.",
                "認証時にキーと一緒に送られ、端末 1 台分を使います。解除すれば別の PC に移せます。",
                "Geht beim Aktivieren mit dem Schlüssel an den Server und belegt einen Geräteplatz. Freigeben, um auf einen anderen PC zu wechseln.",
                "Envoyé avec la clé à l'activation ; il occupe une place d'appareil. Libérez-le pour passer à un autre ordinateur.",
                "Se envía con la clave al activar y ocupa una plaza de dispositivo. Libera para pasar a otro equipo.");
            Add("Lic_Copy", "复制", "Copy", "コピー", "Kopieren", "Copier", "Copiar");
            Add("Lic_Copied", "已复制", "Copied", "コピーしました", "Kopiert", "Copié", "Copiado");
            Add("Lic_Email", "下单邮箱（可选）", "Order email (optional)", "注文メール（任意）", "Bestell-E-Mail (optional)", "E-mail de commande (facultatif)", "Correo del pedido (opcional)");
            Add("Lic_Key", "授权码", "License key", "ライセンスキー", "Lizenzschlüssel", "Clé de licence", "Clave de licencia");
            // The hint shows the key pattern, which is the same in every language: five groups of
            // four characters joined by hyphens, 5 × 4 + 4 = 24 characters in all. Lic_BadFormat
            // repeats the same pattern in its text, so both keys must change together.
            Add("Lic_KeyHint", "XXXX-XXXX-XXXX-XXXX-XXXX", "XXXX-XXXX-XXXX-XXXX-XXXX", "XXXX-XXXX-XXXX-XXXX-XXXX", "XXXX-XXXX-XXXX-XXXX-XXXX", "XXXX-XXXX-XXXX-XXXX-XXXX", "XXXX-XXXX-XXXX-XXXX-XXXX");
            Add("Lic_Activate", "激活", "Activate", "認証", "Aktivieren", "Activer", "Activar");
            Add("Lic_Release", "解绑本机", "Release this computer", "この PC を解除", "Diesen PC freigeben", "Libérer ce PC", "Liberar este equipo");
            Add("Lic_Verify", "立即联网验证", "Verify now", "今すぐ確認", "Jetzt prüfen", "Vérifier maintenant", "Verificar ahora");
            Add("Lic_Buy", "购买授权", "Buy a license", "ライセンスを購入", "Lizenz kaufen", "Acheter une licence", "Comprar licencia");
            Add("Lic_Close", "关闭", "Close", "閉じる", "Schließen", "Fermer", "Cerrar");
            Add("Lic_Enter", "输入授权码", "Enter license key", "ライセンスキーを入力", "Lizenzschlüssel eingeben", "Saisir la clé", "Introducir la clave");
            Add("Lic_Hide", "收起", "Hide", "閉じる", "Ausblenden", "Masquer", "Ocultar");

            // These status lines appear in the licence dialog. Lic_TrialLeft, Lic_Unverified and
            // Lic_GraceLeft each take a day count in {0}.
            Add("Lic_Connecting", "正在连接授权服务器…", "Contacting the license server…", "サーバーに接続中…", "Verbinde mit dem Lizenzserver …", "Connexion au serveur de licences…", "Conectando con el servidor…");
            Add("Lic_Activated", "已激活，感谢支持", "Activated — thank you", "認証済み。ありがとうございます", "Aktiviert — danke", "Activée — merci", "Activada — gracias");
            Add("Lic_TrialLeft", "试用期剩余 {0} 天", "Trial: {0} days left", "試用は残り {0} 日", "Test: {0} Tage übrig", "Essai : {0} jours restants", "Prueba: quedan {0} días");
            Add("Lic_TrialEnded", "试用已结束", "The trial has ended", "試用は終了しました", "Der Test ist beendet", "L'essai est terminé", "La prueba ha terminado");
            Add("Lic_Invalid", "授权已失效：已退款、已解绑或已到期。", "This license is no longer valid — refunded, released or expired.", "ライセンスは無効です。返金・解除・期限切れのいずれかです。", "Diese Lizenz ist nicht mehr gültig – erstattet, freigegeben oder abgelaufen.", "Cette licence n'est plus valide : remboursée, libérée ou expirée.", "Esta licencia ya no es válida: reembolsada, liberada o caducada.");
            // This text is close to Main_SubUnverified and quotes the same Verify button, but it
            // is a separate key. The English text says "paused" here and "off" there.
            Add("Lic_Unverified", "已超过 {0} 天连不上授权服务器，导流已暂停。联网后点「立即联网验证」即可恢复。", "We could not reach the license server for {0} days, so guidance is paused. Go online and choose Verify now.", "ライセンスサーバーに {0} 日以上つながっていないため停止しています。接続後に「今すぐ確認」を押すと復帰します。", "Der Lizenzserver war {0} Tage nicht erreichbar, daher ist der Gleitmodus pausiert. Online gehen und „Jetzt prüfen“ wählen.", "Le serveur de licences est injoignable depuis {0} jours : le guidage est suspendu. Reconnectez-vous puis choisissez « Vérifier maintenant ».", "No se pudo contactar con el servidor de licencias durante {0} días, así que el guiado está en pausa. Conéctate y elige «Verificar ahora».");
            // Two slots: {0} is the expiry text and {1} the days left. With {1} = 30, English ends
            // "(30 days left)". Both slots keep the same numbers in every language, so one pair of
            // arguments fills all six.
            Add("Lic_ActiveUntil", "已激活 · {0} 到期（剩 {1} 天）", "Activated · expires {0} ({1} days left)", "認証済み · {0} まで（残り {1} 日）", "Aktiv · läuft am {0} ab ({1} Tage übrig)", "Activée · expire le {0} ({1} jours restants)", "Activada · caduca el {0} ({1} días restantes)");
            Add("Lic_GraceLeft", "授权已到期，还能离线使用 {0} 天", "License expired — {0} days of offline use left", "ライセンスの期限が切れました。オフラインで {0} 日間使えます。", "Lizenz abgelaufen – noch {0} Tage Offline-Nutzung.", "Licence expirée — encore {0} jours d'utilisation hors ligne.", "Licencia caducada: quedan {0} días de uso sin conexión.");

            // Input checks and the results of actions: an empty key, a bad key format, no
            // connection, and the outcomes of activate, release and re-verify.
            Add("Lic_Empty", "请先输入授权码", "Enter your license key first", "ライセンスキーを入力してください", "Bitte Lizenzschlüssel eingeben", "Saisissez votre clé", "Introduce tu clave");
            Add("Lic_BadFormat", "授权码格式应为 XXXX-XXXX-XXXX-XXXX-XXXX", "A key looks like XXXX-XXXX-XXXX-XXXX-XXXX", "ライセンスキーは XXXX-XXXX-XXXX-XXXX-XXXX の形式です", "Ein Schlüssel sieht so aus: XXXX-XXXX-XXXX-XXXX-XXXX", "Une clé ressemble à XXXX-XXXX-XXXX-XXXX-XXXX", "Una clave tiene el formato XXXX-XXXX-XXXX-XXXX-XXXX");
            Add("Lic_NetFail", "连不上授权服务器，请检查网络后重试。", "Cannot reach the license server. Check your connection.", "サーバーに接続できません。ネットワークを確認してください。", "Server nicht erreichbar. Verbindung prüfen.", "Serveur injoignable. Vérifiez la connexion.", "No se puede conectar. Revisa la red.");
            Add("Lic_Ok", "激活成功", "Activated", "認証しました", "Aktiviert", "Activée", "Activada");
            Add("Lic_ActivateFail", "激活失败，请确认授权码来自购买邮件。", "Activation failed. Make sure the key comes from your purchase email.", "認証に失敗しました。購入メールのキーか確認してください。", "Aktivierung fehlgeschlagen. Prüfen Sie, ob der Schlüssel aus der Kauf-E-Mail stammt.", "Échec de l'activation. Vérifiez que la clé vient de l'e-mail d'achat.", "No se pudo activar. Comprueba que la clave venga del correo de compra.");
            Add("Lic_NoOnlineKey", "本机还没有激活，没有可解绑的设备。", "This computer is not activated yet.", "この PC はまだ認証されていないため、解除する端末がありません。", "Dieser PC ist noch nicht aktiviert, es gibt nichts freizugeben.", "Cet ordinateur n'est pas encore activé : rien à libérer.", "Este equipo aún no está activado, no hay nada que liberar.");
            Add("Lic_Released", "本机已解绑，可以在另一台电脑上激活了。", "Released. You can activate on another computer now.", "解除しました。別の PC で認証できます。", "Freigegeben. Jetzt auf einem anderen PC aktivierbar.", "Libéré. Vous pouvez activer ailleurs.", "Liberado. Ya puedes activar en otro equipo.");
            Add("Lic_ReleaseFail", "解绑失败，请稍后重试或联系客服。", "Release failed. Try again later or contact support.", "解除に失敗しました。しばらくしてから再試行するか、サポートに連絡してください。", "Freigabe fehlgeschlagen. Später erneut versuchen oder den Support kontaktieren.", "Échec de la libération. Réessayez plus tard ou contactez le support.", "No se pudo liberar. Inténtalo más tarde o contacta con el soporte.");
            Add("Lic_VerifiedAgain", "验证通过，授权已恢复。", "Verified — your license is active again.", "確認できました。ライセンスは再び有効です。", "Bestätigt – die Lizenz ist wieder aktiv.", "Vérifiée : votre licence est de nouveau active.", "Verificada: tu licencia vuelve a estar activa.");
            // There is one message for each kind of refusal: unknown key, expired, refunded,
            // revoked, no device slot left, email mismatch, too many requests, key not covering
            // this product, and a server fault. Each is a separate key, so a refusal can be
            // reported by its own text instead of by the generic Lic_ActivateFail.
            Add("Lic_KeyNotFound", "没有这个授权码，请检查是否复制完整。", "No such license key. Check that you copied all of it.", "そのライセンスキーは存在しません。最後までコピーしたか確認してください。", "Diesen Schlüssel gibt es nicht. Prüfen Sie, ob Sie alles kopiert haben.", "Cette clé n'existe pas. Vérifiez que vous avez tout copié.", "Esa clave no existe. Comprueba que la has copiado entera.");
            Add("Lic_KeyExpired", "这个授权码已过期。", "This license key has expired.", "このライセンスキーは期限切れです。", "Dieser Schlüssel ist abgelaufen.", "Cette clé a expiré.", "Esta clave ha caducado.");
            Add("Lic_KeyRefunded", "这个授权码已退款，无法继续使用。", "This license key was refunded.", "このライセンスキーは返金済みのため使用できません。", "Dieser Schlüssel wurde erstattet und ist nicht mehr nutzbar.", "Cette clé a été remboursée et ne peut plus être utilisée.", "Esta clave fue reembolsada y ya no se puede usar.");
            Add("Lic_KeyRevoked", "这个授权码已被停用，请联系客服。", "This license key has been revoked. Please contact support.", "このライセンスキーは無効化されました。サポートに連絡してください。", "Dieser Schlüssel wurde gesperrt. Bitte den Support kontaktieren.", "Cette clé a été révoquée. Contactez le support.", "Esta clave ha sido revocada. Contacta con el soporte.");
            Add("Lic_Limit", "设备名额已用完，请先在旧电脑上解绑。", "All device slots are taken. Release the license on the old computer first.", "端末の上限に達しています。先に古い PC で解除してください。", "Alle Geräteplätze sind belegt. Geben Sie die Lizenz zuerst auf dem alten PC frei.", "Tous les emplacements sont pris. Libérez la licence sur l'ancien ordinateur.", "No quedan plazas de dispositivo. Libera la licencia en el equipo anterior.");
            Add("Lic_EmailMismatch", "邮箱与购买时填写的不一致。", "That email does not match the one used at checkout.", "購入時に入力したメールアドレスと一致しません。", "Diese E-Mail weicht von der beim Kauf verwendeten ab.", "Cet e-mail ne correspond pas à celui utilisé lors de l'achat.", "Ese correo no coincide con el usado en la compra.");
            Add("Lic_Busy", "操作太频繁，请稍后再试。", "Too many requests. Please wait a moment.", "操作が多すぎます。少し待ってから再試行してください。", "Zu viele Anfragen. Bitte kurz warten.", "Trop de requêtes. Patientez un instant.", "Demasiadas solicitudes. Espera un momento.");
            Add("Lic_NotIncluded", "这个授权码不包含本产品。", "This key does not include this product.", "このライセンスキーには本製品が含まれていません。", "Dieser Schlüssel enthält dieses Produkt nicht.", "Cette clé ne couvre pas ce produit.", "Esta clave no incluye este producto.");
            Add("Lic_ServerError", "授权服务器出了点问题，请稍后再试。", "The license server ran into a problem. Please try again later.", "ライセンスサーバーで問題が起きました。しばらくしてからお試しください。", "Der Lizenzserver hat ein Problem. Bitte versuchen Sie es später erneut.", "Le serveur de licences a rencontré un problème. Réessayez plus tard.", "El servidor de licencias tuvo un problema. Inténtelo más tarde.");

            // {0} in Err_Hook takes an error code. Err_Fatal has two slots, {0} for the error text
            // and {1} for the log, separated by \n\n line feeds. Unlike the other languages, only
            // the English and Chinese hook messages go on to say that guidance is not running.
            Add("Err_Hook", "鼠标钩子安装失败（错误码 {0}），导流没有开启。", "Could not install the mouse hook (error {0}), so Glide is not running.", "マウスフックを設定できませんでした（エラー {0}）。", "Die Maus-Hook konnte nicht installiert werden (Fehler {0}).", "Impossible d'installer le hook souris (erreur {0}).", "No se pudo instalar el enlace del ratón (error {0}).");
            Add("Err_Fatal", "程序出错：{0}\n\n日志：{1}", "Something went wrong: {0}\n\nLog: {1}", "エラー：{0}\n\nログ：{1}", "Fehler: {0}\n\nProtokoll: {1}", "Erreur : {0}\n\nJournal : {1}", "Error: {0}\n\nRegistro: {1}");
        }
    }
}
