/*
 * Four enums name the beneficiary fields: identity, mandatory insurance (AMO), complementary
 * insurance (AMC) and mutuelle. No member sets a value, so each one's integer is its zero-based
 * position, and inserting or reordering members shifts every later value.
 */
namespace RallaLin.library
{
    /// <summary>
    /// champs d'identification du bénéficiaire
    /// </summary>
    public enum BenefIdent_Fields
    {
        nomUsuel,
        nomPatronymique,
        prenomUsuel,
        naissanceDateEnCarte,
        naissanceDate,
        nir,
        rangDeNaissance,
        nirCode,
        nirCle,
        nirCertifie,
        dateCertification,
        adresseLigne1,
        adresseLigne2,
        adresseLigne3,
        adresseLigne4,
        adresseLigne5
    }

    /// <summary>
    /// champs des données AMO (assurance maladie obligatoire)
    /// </summary>
    public enum BenefAMO_Fields
    {
        qualBenef,
        codeRegime,
        caisse,
        centreGestion,
        codeGestion,
        libelleExo,
        infoCompl,
        centreCarte,
        /// <summary>
        /// Five rights periods follow as Debut/Fin pairs. Counting from qualBenef at 0,
        /// periodeDroits1Debut is 8 and periodeDroits5Fin is 17.
        /// </summary>
        periodeDroits1Debut,
        periodeDroits1Fin,
        periodeDroits2Debut,
        periodeDroits2Fin,
        periodeDroits3Debut,
        periodeDroits3Fin,
        periodeDroits4Debut,
        periodeDroits4Fin,
        periodeDroits5Debut,
        periodeDroits5Fin,
        medecinTraitant,
        codeService,
        periodeServiceDebut,
        periodeServiceFin
    }

    /// <summary>
    /// champs des données AMC (assurance maladie complémentaire)
    /// </summary>
    public enum BenefAMC_Fields
    {
        numComplB2,
        numComplEDI,
        numAdherent,
        indicTraitement,
        validiteDonneesDebut,
        validiteDonneesFin,
        codeRoutageFlux,
        identHote,
        nomDomaine,
        codeSTS,
        typeService,
        servicesAssocies
    }

    /// <summary>
    /// champs des données mutuelle
    /// </summary>
    public enum BenefMutuelle_Fields
    {
        numIdent,
        /// <summary>
        /// These names repeat those of BenefAMO_Fields but take other values, since numIdent comes
        /// first: periodeDroits1Debut is 1 here, against 8 there.
        /// </summary>
        periodeDroits1Debut,
        periodeDroits1Fin,
        periodeDroits2Debut,
        periodeDroits2Fin,
        periodeDroits3Debut,
        periodeDroits3Fin,
        periodeDroits4Debut,
        periodeDroits4Fin,
        periodeDroits5Debut,
        periodeDroits5Fin
    }
}
