namespace Quatevia.Arcanh.Service {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez le fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RequetesArcanh {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RequetesArcanh() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quatevia.Arcanh.Service.RequetesArcanh", typeof(RequetesArcanh).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ////*Création de la table CG_Établissement
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS CG_ETABLISSEMENT (
        ///		ID 			INTEGER	PRIMARY KEY AUTOINCREMENT not null,
        ///		FINESS		varchar(25) unique not null,
        ///		RAISOSOC	varchar(200) not null,
        ///		ADRESSE  varchar(200),
        ///	   DATECREATION  date,
        ///	   DATEMODIFICATION  date,
        ///	   LOGIN_MODIF  varchar(20),
        ///		Code_Postal varchar (20),
        ///		Ville varchar(200),
        ///		Id_Dga int,
        ///		Id_Drga int,
        ///		Contac varchar(200),
        ///		Mail varchar(200),
        ///		Tele varchar(25),
        ///		
        ///	
        ///		CHECK(FINESS != &apos;&apos;),
        ///		CHECK(RAISOSOC != &apos;&apos;)
        ///		
        ///		);
        ///COMMIT;.
        /// </summary>
        internal static string ETABLISSEMENT_CREATE_TABLE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///DELETE FROM CG_ETABLISSEMENT WHERE FINESS = @FINESS;
        ///COMMIT;.
        /// </summary>
        internal static string ETABLISSEMENT_DELETE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///INSERT INTO CG_ETABLISSEMENT(FINESS, RAISOSOC, ADRESSE, DATECREATION, DATEMODIFICATION, LOGIN_MODIF,Code_Postal,Ville) VALUES (@FINESS, @NOM, @ADRESSE, @DATECREATION, @DATEMODIFICATION, @LOGIN_MODIF,@Code_Postal,@Ville);
        ///COMMIT;.
        /// </summary>
        internal static string ETABLISSEMENT_INSERT {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID, FINESS,RAISOSOC, ADRESSE,	Code_Postal,Ville FROM CG_ETABLISSEMENT ORDER BY RAISOSOC;.
        /// </summary>
        internal static string ETABLISSEMENT_SELECT {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID, FINESS, RAISOSOC, ADRESSE, DATECREATION, DATEMODIFICATION, LOGIN_MODIF,Code_Postal,Ville,Id_Dga,Id_Drga FROM CG_ETABLISSEMENT WHERE FINESS = @FINESS;.
        /// </summary>
        internal static string ETABLISSEMENT_SELECT_PAR_FINESS {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_SELECT_PAR_FINESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT
        ///CG_ETABLISSEMENT.ID,
        ///CG_ETABLISSEMENT.FINESS,
        ///CG_ETABLISSEMENT.RAISOSOC,
        ///CG_ETABLISSEMENT.ADRESSE,
        ///CG_ETABLISSEMENT.DATECREATION,
        ///CG_ETABLISSEMENT.DATEMODIFICATION,
        ///CG_ETABLISSEMENT.LOGIN_MODIF,
        /// CG_ETABLISSEMENT.Code_Postal,
        /// CG_ETABLISSEMENT.Ville,
        ///		Id_Dga,
        ///		Id_Drga,
        /// CG_ETABLISSEMENT.Contac AS Nom_contact,
        ///      CG_ETABLISSEMENT.Mail,
        ///      CG_ETABLISSEMENT.Tele
        ///FROM CG_ETABLISSEMENT;.
        /// </summary>
        internal static string ETABLISSEMENT_TABLE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///UPDATE CG_ETABLISSEMENT SET RAISOSOC =  @NOM, ADRESSE =  @ADRESSE, DATECREATION =  @DATECREATION, DATEMODIFICATION = @DATEMODIFICATION, LOGIN_MODIF = @LOGIN_MODIF,Code_Postal = @Code_Postal,Ville = @Ville WHERE FINESS = @FINESS;
        ///COMMIT;.
        /// </summary>
        internal static string ETABLISSEMENT_UPDATE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 
        ///BEGIN TRANSACTION;
        ///
        ////*Création de la table liste_Intervenant
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS liste_Intervenant (
        ///	ID			 INTEGER,
        ///	Type_IntervenantID   int,
        ///	Groupe_IntervenantID int,
        ///	Id_Lib&lt;Groupe_Lib_Court&gt;int,
        ///	Nom			 varchar(100) not NULL,
        ///	Code			 varchar(3) not NULL,
        ///	Actif			 int  not null,
        ///	FPC			 int  not null,
        ///	
        ///	PRIMARY KEY(ID AUTOINCREMENT not null),
        ///	CHECK(Nom != &apos;&apos;),
        ///	CHECK(Code != &apos;&apos;)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string INTERVENANT_CREATE_TABLE {
            get {
                return ResourceManager.GetString("INTERVENANT_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;DELETE FROM liste_Intervenant WHERE Id_Lib_Courtg = @Id_Lib_Courtg;COMMIT;.
        /// </summary>
        internal static string INTERVENANT_DELETE {
            get {
                return ResourceManager.GetString("INTERVENANT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///INSERT INTO liste_Intervenant (
        ///	Nom,
        ///	Code,
        ///	Actif,
        ///	FPC
        ///	)
        ///VALUES (
        ///	@Nom,
        ///	@Code,
        ///	@Actif,
        ///	@FPC
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string INTERVENANT_INSERT {
            get {
                return ResourceManager.GetString("INTERVENANT_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM liste_Intervenant;.
        /// </summary>
        internal static string INTERVENANT_SELECT {
            get {
                return ResourceManager.GetString("INTERVENANT_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT
        ///ID,
        ///&apos;FRANCE&apos; as &apos;Type_Intervenant&apos;,
        ///Code_GH as &apos;Groupe_Intervenant&apos;,
        ///Id_GH as Id_Groupe_Intervenant,
        ///Nom AS &apos;Intervenant&apos;,
        ///CodeHexa AS &apos;Code&apos;,
        ///Actif,
        ///Fpc
        ///FROM liste_Intervenant
        ///ORDER BY Nom ASC;.
        /// </summary>
        internal static string INTERVENANT_TABLE {
            get {
                return ResourceManager.GetString("INTERVENANT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///UPDATE liste_Intervenant SET Type_IntervenantID =  @Type_IntervenantID, Groupe_IntervenantID = @Groupe_IntervenantID, Nom = @Nom, Code = @Code, Actif = @Actif, Fpc = @Fpc WHERE Id_Lib_Courtg = @Id_Lib_Courtg;
        ///COMMIT;.
        /// </summary>
        internal static string INTERVENANT_UPDATE {
            get {
                return ResourceManager.GetString("INTERVENANT_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ////*Création de la table sac_mco
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS SAC_MCO (
        ///	ID			 INTEGER,
        ///	Libellé			 varchar(3) not NULL,
        ///	Code			 varchar(3) not NULL,
        ///	Suffixe			 int  not null,
        ///	PRIMARY KEY(ID AUTOINCREMENT not null),
        ///	CHECK(Code != &apos;&apos;)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAC_MCO_CREATE_TABLE {
            get {
                return ResourceManager.GetString("SAC_MCO_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;DELETE FROM SAC_MCO WHERE ID = @ID;COMMIT;.
        /// </summary>
        internal static string SAC_MCO_DELETE {
            get {
                return ResourceManager.GetString("SAC_MCO_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///INSERT INTO SAC_MCO (
        ///	 Libellé,
        ///	 	Code,
        ///	 	Suffixe			
        ///	 )
        ///VALUES (
        ///	 @Libellé,
        ///	 @Code,
        ///	 @Suffixe
        ///	 );
        ///COMMIT;.
        /// </summary>
        internal static string SAC_MCO_INSERT {
            get {
                return ResourceManager.GetString("SAC_MCO_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID, Libellé, Code || suffixe AS code, suffixe FROM SAC_MCO;.
        /// </summary>
        internal static string SAC_MCO_SELECT {
            get {
                return ResourceManager.GetString("SAC_MCO_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT
        ///CUBE.ID,
        /// CUBE.Code || CUBE.suffixe AS code,.
        /// </summary>
        internal static string SAC_MCO_TABLE {
            get {
                return ResourceManager.GetString("SAC_MCO_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///UPDATE SAC_MCO SET Libellé =  @Libellé, Code = @Code WHERE ID = @ID;
        ///COMMIT;.
        /// </summary>
        internal static string SAC_MCO_UPDATE {
            get {
                return ResourceManager.GetString("SAC_MCO_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ////*Création de la table SAC_PSY
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS SAC_PSY (
        ///	Id				INTEGER,
        ///       dsp				varchar(1),
        ///	Id_Plateau_PRIS		varchar(2)  not null,
        ///     	ActSpe	      varchar(2) not null,
        ///     	AutreInter   varchar(50) not null,
        ///	Suffixe		varchar(3)  not null,
        ///       RaisonsAutreInter	varchar(2),  
        ///     	
        ///	PRIMARY KEY(Id AUTOINCREMENT not null)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAC_PSY_CREATION_TABLE {
            get {
                return ResourceManager.GetString("SAC_PSY_CREATION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///INSERT INTO SAC_PSY (
        ///	dsp,
        ///	Id_Plateau_PRIS,
        ///       AutreInter,
        ///       Suffixe,
        ///       ActSpe,
        ///       RaisonsAutreInter	
        ///	)
        ///VALUES (
        ///	@dsp,
        ///	@Id_Plateau_PRIS,
        ///	@AutreInter,
        ///	@Suffixe,
        ///	@ActSpe,
        ///	@RaisonsAutreInter		
        ///	);
        ///COMMIT;.
        /// </summary>
        internal static string SAC_PSY_INSERTION {
            get {
                return ResourceManager.GetString("SAC_PSY_INSERTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT Id,
        ///		dsp,
        ///		Id_Plateau_PRIS,
        ///		AutreInter,
        ///		Suffixe, 
        ///            ActSpe,
        ///            RaisonsAutreInter	
        ///		FROM SAC_PSY;.
        /// </summary>
        internal static string SAC_PSY_SELECTION {
            get {
                return ResourceManager.GetString("SAC_PSY_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT Id,
        ///		dsp,
        ///		Id_Plateau_PRIS,
        ///		AutreInter,
        ///		Suffixe, 
        ///            ActSpe,
        ///            RaisonsAutreInter	
        ///		FROM SAC_PSY
        ///WHERE Id_Plateau_PRIS = @Id_Plateau_PRIS AND dsp= @dsp AND AutreInter= @AutreInter.
        /// </summary>
        internal static string SAC_PSY_SELECTION_PARCODE {
            get {
                return ResourceManager.GetString("SAC_PSY_SELECTION_PARCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///DELETE FROM SAC_PSY
        ///WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAC_PSY_SUPPRIMER {
            get {
                return ResourceManager.GetString("SAC_PSY_SUPPRIMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT 
        ///	Id As ID,
        ///	Id_Plateau_PRIS || ActSpe || substr(dsp,1,1) || &apos;Autre intervenant&apos; || Id_Raison_Inter  || suffixe AS MODULE ,
        ///	      Id_Plateau_PRIS,
        ///	       dsp,
        ///               autreinter,
        ///	       Suffixe, 
        ///	       ActSpe || substr(dsp,1,1) || &apos;Autre intervenant&apos; || Id_Raison_Inter  ||&apos; &apos;|| suffixe AS DP_U_S_Diagnostics_Structure,
        ///		Id_Raison_Inter
        ///		FROM SAC_PSY;.
        /// </summary>
        internal static string SAC_PSY_TABLE {
            get {
                return ResourceManager.GetString("SAC_PSY_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///UPDATE SAC_PSY SET dsp = @dsp
        ///,Id_Plateau_PRIS = @Id_Plateau_PRIS
        ///,AutreInter = @AutreInter
        ///,Suffixe = @Suffixe
        ///,ActSpe = @ActSpe
        ///,RaisonsAutreInter = @RaisonsAutreInter
        ///	WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAC_PSY_UPDATE {
            get {
                return ResourceManager.GetString("SAC_PSY_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ////*Création de la table SAC_SSR
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS SAC_SSR (
        ///	Id				INTEGER	not null,
        ///       Id_Plateau_PRIS		varchar(2)  not null,
        ///       autreinter			varchar(50)  not null,
        ///       Id_Raison_Inter		varchar(2) , 
        ///	Suffixe		varchar(3)  not null,
        ///       dsp  varchar(1)  not null,
        ///	ActSpe		varchar(2) not null,
        ///	
        ///	PRIMARY KEY(Id AUTOINCREMENT not null)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAC_SSR_CREATION_TABLE {
            get {
                return ResourceManager.GetString("SAC_SSR_CREATION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///INSERT INTO SAC_SSR (
        ///	Id_Plateau_PRIS,
        ///       autreinter,
        ///       Id_Raison_Inter, 
        ///       Suffixe,
        ///	dsp,
        ///	ActSpe		
        ///	)
        ///VALUES (
        ///	@Id_Plateau_PRIS,
        ///	@autreinter,
        ///	@Id_Raison_Inter,
        ///	@Suffixe,
        ///	@dsp,
        ///	@ActSpe		
        ///	);
        ///COMMIT;.
        /// </summary>
        internal static string SAC_SSR_INSERTION {
            get {
                return ResourceManager.GetString("SAC_SSR_INSERTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT Id,
        ///		Id_Plateau_PRIS,
        ///             autreinter,
        ///             Id_Raison_Inter,
        ///		Suffixe,
        ///	Dsp,
        ///	ActSpe
        ///		FROM SAC_SSR;.
        /// </summary>
        internal static string SAC_SSR_SELECTION {
            get {
                return ResourceManager.GetString("SAC_SSR_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///DELETE FROM SAC_SSR
        ///WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAC_SSR_SUPPRIMER {
            get {
                return ResourceManager.GetString("SAC_SSR_SUPPRIMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT 
        ///	Id As ID,
        ///	Id_Plateau_PRIS || autreinter ||  dsp , substr(dsp,1,1)  || ActSpe || Id_Raison_Inter  || suffixe  AS DP_U_S_Diagnostics_Structure,
        ///      Id_Plateau_PRIS,
        ///      autreinter,
        ///            Id_Raison_Inter,
        ///         Suffixe,
        ///      dsp  ,
        ///      ActSpe
        ///		FROM SAC_SSR;.
        /// </summary>
        internal static string SAC_SSR_TABLE {
            get {
                return ResourceManager.GetString("SAC_SSR_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///UPDATE SAC_SSR SET Id_Plateau_PRIS = @Id_Plateau_PRIS
        ///,autreinter = @autreinter
        ///,Id_Raison_Inter = @Id_Raison_Inter
        ///,Suffixe = @Suffixe
        ///,dsp = @dsp
        ///,ActSpe = @ActSpe
        ///	WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAC_SSR_UPDATE {
            get {
                return ResourceManager.GetString("SAC_SSR_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ////*Création de la table SAMT (correspondance PMSI/ORDISPRO)
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS SAMBU (
        ///	ID					INTEGER primary key AUTOINCREMENT not null,
        ///	Source_Financeur	varchar	(30) not null,
        ///	Source_Recette	varchar	(5) not null,
        ///	Code				varchar	(5) not null,
        ///	Statut				Boolean,
        ///	Fpc				Boolean,
        /// Tarif               varchar (100),
        /// PRIX_SEJ           varchar (20),
        /// UO                  varchar (10),
        /// VALEUR_UO         varchar (20),
        ///	
        ///	CHECK(Source_Financeur != ''),
        ///	CHECK(Source_Recette != ''),
        ///	CHECK(Code != ''),
        ///	
        /// CONSTRAINT filtre UNIQUE (Source_Financeur,Source_Recette,Code)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_CREATE_TABLE {
            get {
                return ResourceManager.GetString("SAMT_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;DELETE FROM SAMT WHERE ID = @ID;COMMIT;.
        /// </summary>
        internal static string SAMT_DELETE {
            get {
                return ResourceManager.GetString("SAMT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///INSERT INTO SAMT (
        ///	Source_Financeur,
        ///	Source_Recette,
        ///	Code,
        ///	Statut,
        ///	Fpc,
        /// Tarif,
        /// PRIX_SEJ,
        /// Uo,
        /// VALEUR_UO
        ///	)
        ///VALUES (
        ///	@Source_Financeur,
        ///	@Source_Recette,
        ///	@Code,
        ///	@Statut,
        ///	@FPC,
        /// @Tarif,
        /// @PRIX_SEJ,
        /// @Uo,
        /// @VALEUR_UO
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_INSERT {
            get {
                return ResourceManager.GetString("SAMT_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 
        ///BEGIN TRANSACTION;
        ///
        ////*Création de la table SAMT_MET
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS SAMT_MET (
        ///	Id		                        INTEGER,
        ///	dsp		                varchar(1)  not null,
        ///	Id_Plateau_MCO	    varchar(2)  not null,
        ///	act			          varchar(2)  not null,
        ///	autreModePrise	    varchar(50) not null,
        ///	suffixe		          varchar(3)  not null,
        ///	Id_MET			        varchar(1),
        ///	
        ///	PRIMARY KEY(Id AUTOINCREMENT not null)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_MET_CREATION_TABLE {
            get {
                return ResourceManager.GetString("SAMT_MET_CREATION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 
        ///INSERT INTO SAMT_MET (
        ///	dsp	,
        ///	Id_Plateau_MCO	,
        ///	act,
        ///	autreModePrise,
        ///	suffixe,
        ///	Id_MET
        ///	)
        ///VALUES (
        ///	@dsp,
        ///	@Id_Plateau_MCO,
        ///	@act,
        ///	@autreModePrise,
        ///	@suffixe,
        ///	@Id_MET
        ///	);
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_MET_INSERTION {
            get {
                return ResourceManager.GetString("SAMT_MET_INSERTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT
        ///Id,
        ///	dsp ,
        ///	Id_Plateau_MCO ,
        ///	act ,
        ///	autreModePrise ,
        ///	suffixe ,
        ///	Id_MET
        ///	FROM SAMT_MET;.
        /// </summary>
        internal static string SAMT_MET_SELECTION {
            get {
                return ResourceManager.GetString("SAMT_MET_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///DELETE FROM SAMT_MET
        ///WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_MET_SUPPRIMER {
            get {
                return ResourceManager.GetString("SAMT_MET_SUPPRIMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT 
        ///	Id AS ID,
        ///	dsp  ||Id_Plateau_MCO ||  act || autreModePrise ||  &apos; &apos;  || suffixe ||  &apos; &apos;  || Id_MET AS MODULE,
        ///	dsp ,
        ///	Id_Plateau_MCO ,
        ///	act ,
        ///	autreModePrise ,
        ///	suffixe ,
        ///	Id_MET
        ///	FROM SAMT_MET;.
        /// </summary>
        internal static string SAMT_MET_TABLE {
            get {
                return ResourceManager.GetString("SAMT_MET_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///UPDATE SAMT_MET SET dsp = @dsp
        ///,Id_Plateau_MCO = @Id_Plateau_MCO
        ///,autreModePrise = @autreModePrise
        ///,suffixe = @suffixe
        ///,Id_MET = @Id_MET
        ///,act = @act
        ///	WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_MET_UPDATE {
            get {
                return ResourceManager.GetString("SAMT_MET_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ////*Création de la table SAMT_PRR
        ///  */
        ///
        ///CREATE TABLE IF NOT EXISTS SAMT_PRR (
        ///	Id		  INTEGER,
        ///	Id_PROV		varchar(1) not null,
        ///	Id_PROV_MODE	varchar(2) ,
        ///	DEST		varchar(3) not null,
        ///	X_DEST		varchar(1),
        ///	DEST_MODE	varchar(3) not null,
        ///	DEST_MODE_PREC	varchar(1),
        ///	Id_Entite_Territoriale varchar(3) not null,
        ///	ID_Etab_Sanitaire varchar(5) ,
        ///	suffixe		varchar(3) not null,
        ///       X_PROV          varchar(1),
        ///       autrePRR		varchar(50) not null,
        ///	
        ///	PRIMARY KEY(Id AUTOINCREMENT not null)
        ///	
        ///	);
        ///	
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_PRR_CREATION_TABLE {
            get {
                return ResourceManager.GetString("SAMT_PRR_CREATION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///INSERT INTO SAMT_PRR (
        ///	Id_PROV,
        ///	Id_PROV_MODE,
        ///	DEST,
        ///	X_DEST,
        ///	DEST_MODE,
        ///	DEST_MODE_PREC,
        ///	Id_Entite_Territoriale,
        ///	ID_Etab_Sanitaire,
        ///	suffixe,
        ///       X_PROV,
        ///       autrePRR		
        ///	)
        ///VALUES (
        ///	@Id_PROV,
        ///	@Id_PROV_MODE,
        ///	@DEST,
        ///	@X_DEST,
        ///	@DEST_MODE,
        ///	@DEST_MODE_PREC,
        ///	@Id_Entite_Territoriale,
        ///	@ID_Etab_Sanitaire,
        ///	@suffixe,
        ///       @X_PROV,
        ///       @autrePRR		
        ///	);
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_PRR_INSERTION {
            get {
                return ResourceManager.GetString("SAMT_PRR_INSERTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT Id,
        ///		Id_PROV,
        ///		Id_PROV_MODE,
        ///		DEST,
        ///		X_DEST,
        ///		DEST_MODE,
        ///		DEST_MODE_PREC,
        ///		Id_Entite_Territoriale,
        ///		ID_Etab_Sanitaire,
        ///		suffixe,
        ///              X_PROV,
        ///              autrePRR
        ///		FROM SAMT_PRR;.
        /// </summary>
        internal static string SAMT_PRR_SELECTION {
            get {
                return ResourceManager.GetString("SAMT_PRR_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///DELETE FROM SAMT_PRR
        ///WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_PRR_SUPPRIMER {
            get {
                return ResourceManager.GetString("SAMT_PRR_SUPPRIMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT 
        ///	Id AS ID,
        ///	Id_PROV ||  autrePRR ||  Id_PROV_MODE ||  X_PROV ||  DEST ||  X_DEST ||  DEST_MODE ||  DEST_MODE_PREC ||  Id_Entite_Territoriale ||ID_Etab_Sanitaire ||  suffixe  AS DP_U_S_Diagnostics_Structure,
        ///               Id_PROV,
        ///		Id_PROV_MODE,
        ///		DEST,
        ///		X_DEST,
        ///		DEST_MODE,
        ///		DEST_MODE_PREC,
        ///		Id_Entite_Territoriale,
        ///		ID_Etab_Sanitaire,
        ///		suffixe,
        ///              X_PROV,
        ///              autrePRR		
        ///		FROM SAMT_PRR;.
        /// </summary>
        internal static string SAMT_PRR_TABLE {
            get {
                return ResourceManager.GetString("SAMT_PRR_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///
        ///UPDATE SAMT_PRR SET Id_PROV = @Id_PROV
        ///,Id_PROV_MODE = @Id_PROV_MODE
        ///,DEST = @DEST
        ///,X_DEST = @X_DEST
        ///,DEST_MODE = @DEST_MODE
        ///,DEST_MODE_PREC = @DEST_MODE_PREC
        ///,Id_Entite_Territoriale = @Id_Entite_Territoriale
        ///,ID_Etab_Sanitaire = @ID_Etab_Sanitaire
        ///,suffixe = @suffixe
        ///,X_PROV = @X_PROV
        ///,autrePRR = @autrePRR
        ///	WHERE Id = @Id;
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_PRR_UPDATE {
            get {
                return ResourceManager.GetString("SAMT_PRR_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT
        ///ID,
        ///	Source_Financeur,
        ///	Source_Recette,
        ///	Code,
        ///	Statut,
        ///	PRIX_SEJ,
        ///UO,
        ///VALEUR_UO,
        ///	Fpc
        ///	FROM SAMT;.
        /// </summary>
        internal static string SAMT_SELECT {
            get {
                return ResourceManager.GetString("SAMT_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT
        ///ID,
        /// &apos;MCO&apos; as &apos;Mode Tarif&apos;,
        ///	Source_Financeur as &apos;Source Financeur&apos;,
        ///	Source_Recette as &apos;Source Recette&apos;,
        ///	Code,
        ///		Statut as &apos;Statut&apos;,
        ///    Tarif,
        ///	PRIX_SEJ,
        ///    UO,
        ///    VALEUR_UO,
        ///	Fpc
        ///	FROM SAMT.
        /// </summary>
        internal static string SAMT_TABLE {
            get {
                return ResourceManager.GetString("SAMT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BEGIN TRANSACTION;
        ///UPDATE SAMT SET Source_Financeur = @Source_Financeur, Source_Recette = @Source_Recette, Code = @Code, Statut= @Statut,Fpc= @Fpc, Tarif = @Tarif, PRIX_SEJ = @PRIX_SEJ,Uo = @Uo, VALEUR_UO = @VALEUR_UO WHERE ID = @ID;
        ///COMMIT;.
        /// </summary>
        internal static string SAMT_UPDATE {
            get {
                return ResourceManager.GetString("SAMT_UPDATE", resourceCulture);
            }
        }
    }
}
