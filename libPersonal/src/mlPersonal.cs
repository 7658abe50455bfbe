/*
 * Supplies the plugin's display text as a table in which each row holds a lookup key, a German
 * string and an English string. libPersonal uses several of these keys: Personalisierung,
 * pDescription, pHelpDoc and pInactive go to its base constructor, and CertNode and Zertifikate
 * are read through myLanguage.get. The rest cover the dialogs and messages for certificates, keys,
 * PINs and the CSP. Only the constructor runs here, so the table is fixed once an instance exists.
 */
using libSmartCard.UI;

namespace libPersonal;

/// <summary>
/// Derives from mL and adds nothing but the table contents, which it sets in its constructor.
/// </summary>
public class mlPersonal : mL
{
    /// <summary>
    /// The Languages value goes straight to the base constructor. Because base(l) runs before this
    /// body, nothing in the base constructor can see the table assigned below.
    /// </summary>
    public mlPersonal(Languages l)
        : base(l)
    {
        // Row layout is key, then German, then English. A rectangular array initializer needs
        // every row to have the same length, so a new language means adding one more column to
        // every row. Some keys are written differently from their text, for example Reigster, so
        // lookups must use the key exactly as spelled here. pHelpDoc maps to the same file name in
        // both languages. ucPadInit1 to ucPadInit3 end in line breaks and ucPadInit4 does not, so
        // the four read as one numbered message when joined in that order. CertImportAnyway
        // contains the %%NAME%% token in both columns, so a replacement applied to that token
        // works in either language. Entries with \n keep their line breaks in both columns, except
        // CSPWarning, whose English text is a single line while the German has two.
        sData = new string[,]
        {
            {
                "Personalisierung", "Personalisierung", "Personalisation"
            },
            {
                "pDescription", "Personalisierung und Update von Zertifikaten.", "Personalisation and certificate updates"
            },
            {
                "pHelpDoc", "personal.rtf", "personal.rtf"
            },
            {
                "pInactive", "Plugin ist nicht aktiv. Modul ist ggf. für ihre SmartCard nicht verfügbar oder es ist ein Fehler beim Laden aufgetreten", "Plugin is deactivated. Maybe this plugin does not work with this smartcard or an error occured while initiating the plugin"
            },
            {
                "pDeactivated", "Dieses Plugin ist deaktiviert!", "This plugin is deactivated!"
            },
            {
                "CertNode", "Zertifikate", "Certificates"
            },
            {
                "PluginLoad", "Personalisierungs-Plugin geladen", "Personalisation-Plugin loaded"
            },
            {
                "CertsRefresh", "Zertifikats- und Schlüsselliste geladen", "Certificates and keys loaded"
            },
            {
                "CSPRefresh", "CSP Daten geladen", "CSP data loaded"
            },
            {
                "Busy", "Lade Daten...", "loading data..."
            },
            {
                "Zertifikat", "Zertifikat", "Certificate"
            },
            {
                "Zertifikate", "Zertifikate", "Certificates"
            },
            {
                "Anzeigen", "Anzeigen", "View"
            },
            {
                "Reigster", "Registrieren", "Register"
            },
            {
                "Speichern", "Speichern", "Save"
            },
            {
                "Erneuern", "Erneuern", "Renew"
            },
            {
                "Delete", "Löschen", "Delete"
            },
            {
                "Import", "Importieren", "Import"
            },
            {
                "Init", "Pin initialisieren", "Init Pin"
            },
            {
                "Reset", "Reset Pin initialisieren", "Init Reset Pin"
            },
            {
                "DeleteKey", "Schlüsselbund löschen", "Delete Keypair"
            },
            {
                "CreateKey", "Schlüsselbund erzeugen", "Generate Keypair"
            },
            {
                "CertCheck", "Zertifikat prüfen", "Check certificate"
            },
            {
                "Create", "Erzeugen", "Create"
            },
            {
                "CreateCSR", "Zertifikatsrequest", "CSR"
            },
            {
                "CreateCRT", "Zertifikat", "Certificate"
            },
            {
                "Header", "Eigene Zertifikate", "My certificates"
            },
            {
                "subject", "Ausgestellt für", "Subject"
            },
            {
                "issuer", "Ausgestellt von", "Issued by"
            },
            {
                "date", "Ablaufdatum", "Expires"
            },
            {
                "PinEnter", "Geben Sie die gewünschte PIN ein.", "Enter your pin"
            },
            {
                "PinAlreadyInit", "Pin bereits initialisiert!", "Pin already initialised!"
            },
            {
                "PinInitOK", "Vorgang erfolgreich", "Operation successful"
            },
            {
                "PinInitFail", "Vorgang fehlgeschlagen", "Operation failed"
            },
            {
                "GenError", "Interner Fehler", "Internal error"
            },
            {
                "ReadError", "Fehler beim Lesen der Zertifikatsdatei", "Error reading certificate file"
            },
            {
                "ObjError", "Fehler beim Erzeugen des Zertifikatsobjekts", "Error generating the certificate object"
            },
            {
                "GenSuccess", "Erfolgreich", "Success"
            },
            {
                "SetResetPin", "Wählen Sie eine Reset PIN.", "Choose a reset pin"
            },
            {
                "ucPadInit1", "Bei der Initialisierung via PinPad können Sie nur eine sechsstellige Pin vergeben.\n", "Pin-initialisation via PinPad only supports Pins with the length of six.\n"
            },
            {
                "ucPadInit2", "Wünschen Sie eine andere Länge, ändern Sie die Pin einfach nach dm Initialisieren.\n\n", "If you prefer another length, you have tu change it after initialisation.\n\n"
            },
            {
                "ucPadInit3", "1. Geben Sie bitte Ihre neue Pin ein\n", "1. Please enter your new Pin\n"
            },
            {
                "ucPadInit4", "2. Bestätigen Sie diese nochmals.", "2. Reenter your new Pin"
            },
            {
                "ViewCertError", "Der Zertifikatsdialog wird unter Unix derzeit nicht unterstützt!", "Viewing certificates is not supported under Unix"
            },
            {
                "CertRenew", "Zertifikat erneuern", "Renew certificate"
            },
            {
                "CertDelete", "Zertifikat löschen", "Delete certificate"
            },
            {
                "CertReallyDelete", "Möchten Sie das alte Zertifikat wirklich löschen ?", "Do you really want to delete the certificate?"
            },
            {
                "CertDeleteKey", "Schlüssel ebenfalls von der Karte entfernen.", "Also delete the keys."
            },
            {
                "CertrenewInfo", "Möchten Sie das ausgewählte Zertifikat wirklich erneuern ?\nEs wird dabei überschrieben!", "Do you really want to renew the certificate?\nIt will be overwritten."
            },
            {
                "CertSuccess", "Zertifikat erfolgreich überschrieben !", "Renewing certificate successful!"
            },
            {
                "CertDelSuccess", "Zertifikat erfolgreich gelöscht !", "Delete certificate successful!"
            },
            {
                "CertDelError", "Zertifikat konnte nicht gelöscht werde!", "Certificate could not be deleted!"
            },
            {
                "CertError", "Zertifikat konnte nicht überschrieben werden !", "Certificate could not be renewed"
            },
            {
                "CertKeyMisMatch", "Der Schlüssel des Zertifikats entspricht nicht dem Schlüssel des in der Liste ausgewählten Zertifikats.\n\nBitte benutzen sie die Import Funktion oder wählen Sie ein anderes Zertifikat aus.", "The certificate's key doesn't equate to the key on the smartcard.\nPlease use the import function or choose another certificate."
            },
            {
                "CertKeyMisMatchIgnore", "Schlüssel stimmen nicht überein!", "Keys don't match!"
            },
            {
                "CertKeyNotFound", "Der zum Zertifikat gehörige Schlüssel konnte auf der Karte nicht gefunden werden.", "The certificate's key could not be found on the smartcard!"
            },
            {
                "CertParseError", "Bei der Verarbeitung der Zertifikatsdatei ist ein Fehler aufgetreten.\nDer Importvorgang wird abgebrochen.", "Rading the certificate failed.\nImport operation canceld."
            },
            {
                "NoContainer", "Es wurde kein freier Schlüsselcontainer gefunden !", "No empty key container found."
            },
            {
                "EnterP12", "Geben Sie ihr PKCS#12 Passwort ein:", "Please enter your PKCS#12 password:"
            },
            {
                "KeyImportError", "Beim Schlüsselimport ist ein Fehler aufgetreten!", "An Error occured while importing the key"
            },
            {
                "KeyImportNoECC", "Der ECC PKCS12 Import ist nicht zugelassen!", "PKCS12 ECC Import not available"
            },
            {
                "KeyImportNoRSA", "Der RSA PEM Import ist nicht zugelassen!", "RSA PEM Import not available"
            },
            {
                "KeyImportUnknown", "Unbekannter Dateityp!", "Filetype is unknown"
            },
            {
                "KeyImportSuccess", "Der Schlüssel wurde erfolgreich angelegt!", "Key import successful"
            },
            {
                "KeyDeleteAccept", "Möchten Sie den Schlüssel wirklich löschen ?", "Do you really want to delete the key?"
            },
            {
                "CertImportSuccess", "Zertifikat erfolgreich importiert ", "Importing certificate succeeded"
            },
            {
                "CertImportAnyway", "Public Key des Zertifikats nicht auf der Smartcard gefunden. Zertifikat trotzdem in den ausgewählten Slot \"%%NAME%%\" importieren? ", "Matching public key of certificate not found. Import to selected slot \"%%NAME%%\" anyway?"
            },
            {
                "CertImportAnywayHeader", "Zertifikat importieren ", "Import certificate"
            },
            {
                "CertImportError", "Beim SZertifikatsimport ist ein Fehler aufgetreten!", "An Error occured while importing the certificate"
            },
            {
                "bWartung", "CSP Wartung", "CSP Service"
            },
            {
                "bCache", "Cache zurücksetzen", "Reset Cache"
            },
            {
                "bApplikation", "Applikation zurücksetzen", "Reset Application"
            },
            {
                "ErrorHeader", "Fehler", "Error"
            },
            {
                "SuccessHeader", "Erfolgreich", "Success"
            },
            {
                "WarningHeader", "Warnung", "Warning"
            },
            {
                "CSPWarning", "Ein Zurücksetzen löscht alle in der CSP Applikation vorhandenen Verknüpfungen.\nEs gehen keine Zertifikate oder Schlüssel verloren, aber solche müssen neu registriert werden.", "The CSP Application reset deletes all links to keys and certificates."
            },
            {
                "CSPSelectError", "Die CSP Applikation konnte nicht selektiert werden.", "The CSP application could not be selected."
            },
            {
                "CSPError", "Das Zurücksetzen der CSP Applikation konnte nicht erfolgreich abgeschlossen werden.", "Reset of the CSP application failed."
            },
            {
                "CSPSuccess", "Die CSP Applikation wurde erfolgreich zurück gesetzt.\nDie Änderungen werden nach erneutem Stecken der Karte wirksam.", "Reset of the CSP application successful.\nThe changes will take effect after reinserting the card."
            },
            {
                "CacheUpdate", "Cache File Update erfolgreich.\nDie Änderungen werden nach erneutem Stecken der Karte wirksam.", "Cache file update successful.\nThe changes will take effect after reinserting the card."
            },
            {
                "CacheError", "Das Update des Cache Files ist aus unbekannten Gründen fehl geschlagen.", "The cache file update fail."
            },
            {
                "NoDefaultContainer", "Es ist kein Default Container ausgewählt. Dies kann u.U. zu Problemen bei der Verwendung des CSP führen. \nSie können nun eine Default-Container auswählen.", "It is no default container selected. This could cause Problems while using the CSP.\nPlease select a defalut container now."
            },
            {
                "ofImportTitle", "Zertificatsdatei oder Schlüsseldatei auswählen", "Select key or certificate file"
            },
            {
                "ofImportTitle", "Zertificatsdatei oder Schlüsseldatei auswählen", "Select key or certificate file"
            },
            {
                "CSPContainerNULL", "Kein Container für den Eintrag gefunden", "No CSP Container found for this key pair"
            },
            {
                "CSPContainerInvalid", "Container für diesen Eintrag ist ungültig", "CSP container for this item is invalid"
            },
            {
                "CSPContainerDefault", "Dies ist der Default-Container für den CSP", "This is the CSP default container"
            },
            {
                "CSPContainerNormal", "Zertifikat ist als Container im CSP registriert", "This certificate ist registred in the CSP"
            },
            {
                "CSPContainerCertOnly", "Keine Schlüsselinformationen zum Zertifikat auf der Karte", "This is a certificate only. No keys on the card"
            },
            {
                "CSPContainerEmpty", "Dieser Slot auf der Karte ist leer", "This slot on the card is empty"
            },
            {
                "CSPContainerKeyOnly", "Zu diesem Schlüsselpaar ist kein Zertifikat auf der Smartcard", "There is no certificate for this key pair on the smartcard"
            },
            {
                "ImportECCNotKeyAgreement", "Das Zertifikat hat die falsche Schlüsselverwendung", "Certificate has wrong key usage"
            },
            {
                "ContainerHint", "Das Zertifikat muss nach der Generierung von Hand im CSP registiert werden", "The certificate has to be registered manually for the CSP"
            },
            {
                "DoGAKP", "Ein Schlüsselpaar auf der Karte erzeugen?", "Generate KeyPair in Smartcard?"
            },
            {
                "DoGAKPHeader", "Sind Sie sicher?", "Are you sure?"
            }
        };
    }
}
