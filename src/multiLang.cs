/*
 * Serves user-interface text in seven languages from parallel static arrays, each indexed by the
 * position of a language code in kodebahasa. The getters read the current code from the
 * katagoriLink component on this same object and return the matching entry, falling back to index
 * 0 when no code matches. setbahasa is the write path: it stores a new code on the videotemp
 * component of the object named dont and on katagoriLink, calls save, then rewrites six Text
 * labels in that language.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class multiLang : MonoBehaviour
{
	/// <summary>
	/// These are the labels rewritten by setbahasa; none of the getters changes them.
	/// </summary>
	public Text titleaddkategori,simpan,batal,katasearch,titlesearchoffline,pilihoffline;
	/// <summary>
	/// Position here is the index into every text array below, so each array must keep seven
	/// entries in this same order; e.g. "it" is index 4 everywhere.
	/// </summary>
	static string[] kodebahasa = {"en","id","fr","de","it","sp","pt"};
	static string[] nexttxt = {"Next","Selanjutnya","Suivant","Weiter","ulteriormente","Siguiente","Próxima"};
	static string[] tilekontentxt = {"Content Settings:","Pengaturan Konten :","Paramètres de contenu:","Inhaltseinstellungen:","Impostazioni del contenuto:","Configuración de contenido:","Configurações de conteúdo:"};
	static string[] keterangankontentxt = {"Please select the Default content that will be displayed first:","Silahkan pilih konten Default yang akan ditampilkan pertama kali :","Veuillez sélectionner le contenu par défaut qui sera affiché en premier:","Bitte wählen Sie den Standardinhalt aus, der zuerst angezeigt wird:","Seleziona il contenuto predefinito che verrà visualizzato per primo:","Por favor, seleccione el contenido predeterminado que se mostrará primero:","Por favor, selecione o conteúdo padrão que será exibido primeiro:"};
	static string[] tambahkategoritxt = {"Add Category","Tambah Kategori","Ajouter une catégorie","Kategorie hinzufügen","Aggiungi categoria","Añadir categoría","Adicionar categoria"};
	static string[] simpantxt ={"save","simpan","sauver le","Speichern Sie es","salvalo","guardalo","salve"};
	static string[] bataltxt ={"cancel","batal","annulé","storniert","nullo","cancelado","cancelado"};
	static string[] TitlePencarian = {"Video Search","Pencarian Video","Recherche de vidéos","Videosuche","Ricerca video","Búsqueda de videos","Pesquisa de vídeos"};
	static string[] searchtxt = {"Search","Cari","Recherche","Suche","cercare","Búsqueda","Pesquisar"};
	static string[] sebelum = {"previous page","halaman sebelumnya","page précédente","vorherige Seite","pagina precedente","pagina anterior","página anterior"};
	static string[] sesudah = {"next page","halaman selanjutnya","page suivante","nächste Seite","pagina seguente","siguiente pagina","próxima página"};
	static string[] info = {"info","info","info","info","informazioni","info","info"};
	static string[] tambahvdtxt = {"Add Video","Tambah Video","Ajouter une vidéo","Video hinzufügen","Aggiungi video","Añadir video","Adicionar vídeo"};
	static string[] tambahkattxt = {"Add Category","Tambah Kategori","Ajouter une catégorie","Kategorie hinzufügen","Aggiungi categoria","Añadir categoría","Adicionar categoria"};
	static string[] txtofline = {"Offline Video","Video Offline","Vidéo hors ligne","Offline-Video","Video offline","Video offline","Vídeo off-line"};
	static string[] tutuptxt = {"Closed","Tutup","Ferme le","Schließen Sie es","Chiudilo","Cerrarla","Feche-o"};
	static string[] oktxt = {"Enter","Masuk","entrer","eintreten","ingresso","entrar","entrar"};
	static string[] waituntil = {"Wait until Loading is complete","Tunggu sampai Loading Selesai","Attendez que le chargement soit terminé","Warten Sie, bis der Ladevorgang abgeschlossen ist","Attendere fino al termine del caricamento","Espere hasta que se complete la carga","Espere até que o carregamento esteja completo"};
	static string[] error = {"Error !!! Cant Save official video","Kesalahan !!! Tidak Dapat Menyimpan video resmi","Erreur !!! Impossible d'enregistrer la vidéo officielle","Error !!! Das offizielle Video kann nicht gespeichert werden","Errore !!! Impossibile salvare il video ufficiale","Error !!! No puedes guardar el video oficial","Erro !!! Não é possível salvar o vídeo oficial"};
	static string[] passw = {"Incorrect or Unsuitable Password","Pasword Salah Atau Tidak Cocok","Mot de passe incorrect ou inapproprié","Falsches oder ungeeignetes Passwort","Password errata o non adatta","Contraseña incorrecta o inadecuada","Senha Incorreta ou Inadequada"};
	/// <summary>
	/// Maps Unity's SystemLanguage values to two-letter codes, with Unknown mapped to "zz".
	/// </summary>
	private static readonly Dictionary<SystemLanguage, string> COUNTRY_CODES = new Dictionary<SystemLanguage, string> {
		
		{SystemLanguage.Afrikaans, "af"},
		{SystemLanguage.Arabic, "ar"},
		{SystemLanguage.Basque, "eu"},
		{SystemLanguage.Belarusian, "be"},
		{SystemLanguage.Bulgarian, "bg"},
		{SystemLanguage.Catalan, "ca"},
		{SystemLanguage.Chinese, "zh"},
		{SystemLanguage.Czech, "cs"},
		{SystemLanguage.Danish, "da"},
		{SystemLanguage.Dutch, "nl"},
		{SystemLanguage.English, "en"},
		{SystemLanguage.Estonian, "et"},
		{SystemLanguage.Faroese, "fo"},
		{SystemLanguage.Finnish, "fi"},
		{SystemLanguage.French, "fr"},
		{SystemLanguage.German, "de"},
		{SystemLanguage.Greek, "el"},
		{SystemLanguage.Hebrew, "he"},
		{SystemLanguage.Hungarian, "hu"},
		{SystemLanguage.Icelandic, "is"},
		{SystemLanguage.Indonesian, "id"},
		{SystemLanguage.Italian, "it"},
		{SystemLanguage.Japanese, "ja"},
		{SystemLanguage.Korean, "ko"},
		{SystemLanguage.Latvian, "lv"},
		{SystemLanguage.Lithuanian, "lt"},
		{SystemLanguage.Norwegian, "no"},
		{SystemLanguage.Polish, "pl"},
		{SystemLanguage.Portuguese, "pt"},
		{SystemLanguage.Romanian, "ro"},
		{SystemLanguage.Russian, "ru"},
		{SystemLanguage.SerboCroatian, "sr"},
		{SystemLanguage.Slovak, "sk"},
		{SystemLanguage.Slovenian, "sl"},
		{SystemLanguage.Spanish, "es"},
		{SystemLanguage.Swedish, "sv"},
		{SystemLanguage.Thai, "th"},
		{SystemLanguage.Turkish, "tr"},
		{SystemLanguage.Ukrainian, "uk"},
		{SystemLanguage.Vietnamese, "vi"},
		{SystemLanguage.Unknown, "zz"},
	};
    void Start()
    {
    }
	public string errorku(){
		
		// Stays 0 when the stored code matches no entry, so any unlisted code such as "ja" returns
		// the first, English, message.
		int nowlang =0;
		// The search does not stop at a match and fetches katagoriLink on each pass; e.g. "fr"
		// ends with nowlang 2, returning the French error text.
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == gameObject.GetComponent<katagoriLink>().bahasa) {
				nowlang = i;
			}
		}
		return error[nowlang];
	}
	/// <summary>
	/// Same lookup as errorku, returning the password message for the current code.
	/// </summary>
	public string paswordku(){
		
		int nowlang =0;
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == gameObject.GetComponent<katagoriLink>().bahasa) {
				nowlang = i;
			}
		}
		return passw[nowlang];
	}
	/// <summary>
	/// Same lookup, returning the wait-for-loading message.
	/// </summary>
	public string tunggu(){
		
		int nowlang =0;
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == gameObject.GetComponent<katagoriLink>().bahasa) {
				nowlang = i;
			}
		}
		return waituntil[nowlang];
	}
	/// <summary>
	/// Same lookup over info; only the Italian entry differs from "info".
	/// </summary>
	public string getinfo(){
		
		int nowlang =0;
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == gameObject.GetComponent<katagoriLink>().bahasa) {
				nowlang = i;
			}
		}
		return info[nowlang];
	}
	/// <summary>
	/// Same lookup, returning the Add Video label.
	/// </summary>
	public string gettambahvideo(){

		int nowlang =0;
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == gameObject.GetComponent<katagoriLink>().bahasa) {
				nowlang = i;
			}
		}
		return tambahvdtxt[nowlang];
	}
	/// <summary>
	/// Same lookup over tambahkattxt, whose entries match the tambahkategoritxt array used by
	/// setbahasa.
	/// </summary>
	public string gettambahkategori(){

		int nowlang =0;
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == gameObject.GetComponent<katagoriLink>().bahasa) {
				nowlang = i;
			}
		}
		return tambahkattxt[nowlang];
	}
	/// <summary>
	/// Returns "id" whatever the device language or the stored code.
	/// </summary>
	public string ToCountryCode()
	{
		return "id";
	}
	/// <summary>
	/// Matches the passed code rather than the stored one; Find returns null when no object named
	/// dont exists, which throws here before any code is stored.
	/// </summary>
	public void setbahasa(string bahasa) {
		GameObject.Find("dont").GetComponent<videotemp>().bahasa = bahasa;
		gameObject.GetComponent<katagoriLink>().bahasa = bahasa;
		// save is called after the field is set, so it runs with the new code in place.
		gameObject.GetComponent<katagoriLink>().save();
		// An unknown code leaves index 0, so the labels turn English while the unknown code itself
		// is still stored and saved.
		int nowlang =0;
		for(int i=0;i<kodebahasa.Length;i++) {
			if(kodebahasa[i] == bahasa) {
				nowlang = i;
			}
		}
		// Example: "de" gives index 3, so batal shows "storniert" and katasearch shows "Suche".
		titleaddkategori.text = tambahkategoritxt[nowlang];
		simpan.text = simpantxt[nowlang];
		batal.text = bataltxt[nowlang];
		katasearch.text = searchtxt[nowlang];
		titlesearchoffline.text = txtofline[nowlang];
		// pilihoffline takes the same text as simpan.
		pilihoffline.text = simpantxt[nowlang];
	}
}
