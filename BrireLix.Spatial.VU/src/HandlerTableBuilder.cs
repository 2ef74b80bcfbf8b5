internal sealed partial class HandlerTableBuilder {
    #region Initializer

    /// <summary>
    /// Builds a lookup from an integer key to a HandlerEntry by going through a fixed list of rows
    /// in the MetadataTable. For each row it takes the key from that field's sl() result. It then
    /// pairs the same field with a CachedHandler held in a static field of HandlerCache, creating
    /// that handler only the first time it is needed. The table parameter is only read here: this
    /// method assigns nothing on it and keeps no reference to the dictionary it returns.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, HandlerEntry> BuildHandlerTable(MetadataTable table) {
        System.Collections.Generic.Dictionary<int, HandlerEntry> handlers = new System.Collections.Generic.Dictionary<int, HandlerEntry>(256);
        // Worked trace of one row: the key is table.ahb.sl(). Next, the HandlerEntry gets
        // table.ahb, and then the value of the ?? expression. If HandlerCache.bic is still null, a
        // new CachedHandler is built from avc, stored in bic, and that stored instance is passed
        // on. If bic is already set, the existing instance is passed and no new handler is built.
        handlers.Add(table.ahb.sl(), new HandlerEntry(table.ahb, HandlerCache.bic ?? (HandlerCache.bic = new CachedHandler(avc))));
        // Dictionary.Add throws ArgumentException when the key already exists. If sl() on aiy
        // returned the same value as sl() on ahb, the call fails on this row instead of replacing
        // the earlier entry. The exception propagates out of the method, and the partly filled
        // dictionary is discarded with it. So the sl() values of every row in this list must be
        // pairwise distinct for the build to finish.
        handlers.Add(table.aiy.sl(), new HandlerEntry(table.aiy, HandlerCache.bes ?? (HandlerCache.bes = new CachedHandler(auo))));
        // C# evaluates the arguments left to right. So table.afr.sl() runs first, then the table
        // field is read again for the HandlerEntry, then the cache field is checked or filled, and
        // only then does Add run. If sl() throws here, bjn is left as it was, because its ??
        // expression has not been reached yet.
        handlers.Add(table.afr.sl(), new HandlerEntry(table.afr, HandlerCache.bjn ?? (HandlerCache.bjn = new CachedHandler(avy))));
        handlers.Add(table.ahv.sl(), new HandlerEntry(table.ahv, HandlerCache.bgs ?? (HandlerCache.bgs = new CachedHandler(avt))));
        handlers.Add(table.ahi.sl(), new HandlerEntry(table.ahi, HandlerCache.bia ?? (HandlerCache.bia = new CachedHandler(axh))));
        // Cache fields that are filled stay filled even when the build later fails. Suppose a row
        // further down throws: every row above it, including this one, has already stored its
        // CachedHandler in HandlerCache. A later call then reuses those instances and creates
        // handlers only for the rows the failed attempt never reached.
        handlers.Add(table.aex.sl(), new HandlerEntry(table.aex, HandlerCache.bhe ?? (HandlerCache.bhe = new CachedHandler(auq))));
        handlers.Add(table.aed.sl(), new HandlerEntry(table.aed, HandlerCache.bht ?? (HandlerCache.bht = new CachedHandler(axu))));
        handlers.Add(table.ajc.sl(), new HandlerEntry(table.ajc, HandlerCache.bka ?? (HandlerCache.bka = new CachedHandler(ayg))));
        handlers.Add(table.aek.sl(), new HandlerEntry(table.aek, HandlerCache.bjr ?? (HandlerCache.bjr = new CachedHandler(bbg))));
        handlers.Add(table.adl.sl(), new HandlerEntry(table.adl, HandlerCache.bdx ?? (HandlerCache.bdx = new CachedHandler(baf))));
        handlers.Add(table.agk.sl(), new HandlerEntry(table.agk, HandlerCache.bhi ?? (HandlerCache.bhi = new CachedHandler(axq))));
        handlers.Add(table.aki.sl(), new HandlerEntry(table.aki, HandlerCache.bfi ?? (HandlerCache.bfi = new CachedHandler(bas))));
        handlers.Add(table.aip.sl(), new HandlerEntry(table.aip, HandlerCache.bdj ?? (HandlerCache.bdj = new CachedHandler(azt))));
        // The HandlerCache fields are static, so they outlive any one dictionary and any one
        // MetadataTable. Calling this method with a different table gives new HandlerEntry values
        // with that table's fields and keys. Those entries still wrap the same CachedHandler
        // instances created on the first call, so bds here is shared by every dictionary this
        // method produces.
        handlers.Add(table.ael.sl(), new HandlerEntry(table.ael, HandlerCache.bds ?? (HandlerCache.bds = new CachedHandler(avr))));
        handlers.Add(table.akn.sl(), new HandlerEntry(table.akn, HandlerCache.bii ?? (HandlerCache.bii = new CachedHandler(avx))));
        handlers.Add(table.afl.sl(), new HandlerEntry(table.afl, HandlerCache.bfq ?? (HandlerCache.bfq = new CachedHandler(bbv))));
        handlers.Add(table.afq.sl(), new HandlerEntry(table.afq, HandlerCache.bhy ?? (HandlerCache.bhy = new CachedHandler(avn))));
        handlers.Add(table.ajg.sl(), new HandlerEntry(table.ajg, HandlerCache.bdb ?? (HandlerCache.bdb = new CachedHandler(ayq))));
        handlers.Add(table.ajt.sl(), new HandlerEntry(table.ajt, HandlerCache.bfg ?? (HandlerCache.bfg = new CachedHandler(aym))));
        handlers.Add(table.adg.sl(), new HandlerEntry(table.adg, HandlerCache.bet ?? (HandlerCache.bet = new CachedHandler(aus))));
        handlers.Add(table.agw.sl(), new HandlerEntry(table.agw, HandlerCache.bec ?? (HandlerCache.bec = new CachedHandler(auj))));
        handlers.Add(table.agi.sl(), new HandlerEntry(table.agi, HandlerCache.bdg ?? (HandlerCache.bdg = new CachedHandler(bak))));
        handlers.Add(table.akm.sl(), new HandlerEntry(table.akm, HandlerCache.bkp ?? (HandlerCache.bkp = new CachedHandler(awn))));
        handlers.Add(table.aif.sl(), new HandlerEntry(table.aif, HandlerCache.biz ?? (HandlerCache.biz = new CachedHandler(bbe))));
        handlers.Add(table.afc.sl(), new HandlerEntry(table.afc, HandlerCache.bib ?? (HandlerCache.bib = new CachedHandler(baa))));
        handlers.Add(table.adr.sl(), new HandlerEntry(table.adr, HandlerCache.bkv ?? (HandlerCache.bkv = new CachedHandler(aws))));
        handlers.Add(table.ajz.sl(), new HandlerEntry(table.ajz, HandlerCache.bjp ?? (HandlerCache.bjp = new CachedHandler(axk))));
        handlers.Add(table.ahg.sl(), new HandlerEntry(table.ahg, HandlerCache.bej ?? (HandlerCache.bej = new CachedHandler(auh))));
        handlers.Add(table.akc.sl(), new HandlerEntry(table.akc, HandlerCache.bjg ?? (HandlerCache.bjg = new CachedHandler(azn))));
        handlers.Add(table.ahd.sl(), new HandlerEntry(table.ahd, HandlerCache.bkj ?? (HandlerCache.bkj = new CachedHandler(axl))));
        handlers.Add(table.adj.sl(), new HandlerEntry(table.adj, HandlerCache.bdu ?? (HandlerCache.bdu = new CachedHandler(bba))));
        handlers.Add(table.aes.sl(), new HandlerEntry(table.aes, HandlerCache.bjq ?? (HandlerCache.bjq = new CachedHandler(awy))));
        handlers.Add(table.ajh.sl(), new HandlerEntry(table.ajh, HandlerCache.bkb ?? (HandlerCache.bkb = new CachedHandler(auw))));
        // The key and the HandlerEntry on a row are both taken from the same table field, aez in
        // this row. That keeps the stored entry matched to the key it is looked up under. When
        // editing a row, change both uses of the field together. Otherwise a lookup by one field's
        // key would return an entry built around a different field.
        handlers.Add(table.aez.sl(), new HandlerEntry(table.aez, HandlerCache.biq ?? (HandlerCache.biq = new CachedHandler(bbu))));
        handlers.Add(table.ado.sl(), new HandlerEntry(table.ado, HandlerCache.bfo ?? (HandlerCache.bfo = new CachedHandler(awt))));
        handlers.Add(table.adz.sl(), new HandlerEntry(table.adz, HandlerCache.ber ?? (HandlerCache.ber = new CachedHandler(bbf))));
        handlers.Add(table.ajo.sl(), new HandlerEntry(table.ajo, HandlerCache.bhh ?? (HandlerCache.bhh = new CachedHandler(aug))));
        handlers.Add(table.aga.sl(), new HandlerEntry(table.aga, HandlerCache.bkw ?? (HandlerCache.bkw = new CachedHandler(axv))));
        handlers.Add(table.aff.sl(), new HandlerEntry(table.aff, HandlerCache.bfk ?? (HandlerCache.bfk = new CachedHandler(aun))));
        handlers.Add(table.aea.sl(), new HandlerEntry(table.aea, HandlerCache.bdt ?? (HandlerCache.bdt = new CachedHandler(azd))));
        handlers.Add(table.afw.sl(), new HandlerEntry(table.afw, HandlerCache.bjk ?? (HandlerCache.bjk = new CachedHandler(ayr))));
        handlers.Add(table.adc.sl(), new HandlerEntry(table.adc, HandlerCache.bff ?? (HandlerCache.bff = new CachedHandler(ayo))));
        handlers.Add(table.adv.sl(), new HandlerEntry(table.adv, HandlerCache.bdq ?? (HandlerCache.bdq = new CachedHandler(baw))));
        handlers.Add(table.aci.sl(), new HandlerEntry(table.aci, HandlerCache.bio ?? (HandlerCache.bio = new CachedHandler(bbj))));
        handlers.Add(table.aht.sl(), new HandlerEntry(table.aht, HandlerCache.bgr ?? (HandlerCache.bgr = new CachedHandler(aui))));
        handlers.Add(table.agq.sl(), new HandlerEntry(table.agq, HandlerCache.bek ?? (HandlerCache.bek = new CachedHandler(awo))));
        handlers.Add(table.ail.sl(), new HandlerEntry(table.ail, HandlerCache.bke ?? (HandlerCache.bke = new CachedHandler(ayi))));
        handlers.Add(table.agd.sl(), new HandlerEntry(table.agd, HandlerCache.big ?? (HandlerCache.big = new CachedHandler(avi))));
        handlers.Add(table.acw.sl(), new HandlerEntry(table.acw, HandlerCache.bhc ?? (HandlerCache.bhc = new CachedHandler(bav))));
        handlers.Add(table.ady.sl(), new HandlerEntry(table.ady, HandlerCache.bkl ?? (HandlerCache.bkl = new CachedHandler(axf))));
        handlers.Add(table.aid.sl(), new HandlerEntry(table.aid, HandlerCache.bgw ?? (HandlerCache.bgw = new CachedHandler(axx))));
        handlers.Add(table.aib.sl(), new HandlerEntry(table.aib, HandlerCache.bfu ?? (HandlerCache.bfu = new CachedHandler(awu))));
        handlers.Add(table.ahn.sl(), new HandlerEntry(table.ahn, HandlerCache.bhk ?? (HandlerCache.bhk = new CachedHandler(awa))));
        // To add a row, follow the same three parts: a table field for both key and entry, a
        // HandlerCache field of its own, and the constructor argument for the CachedHandler. If an
        // existing cache field such as bfa is reused, the new row gets the instance already stored
        // there. Its own constructor argument is then never used, because ?? only looks at its
        // right side while the left is null.
        handlers.Add(table.ajy.sl(), new HandlerEntry(table.ajy, HandlerCache.bfa ?? (HandlerCache.bfa = new CachedHandler(avu))));
        handlers.Add(table.adf.sl(), new HandlerEntry(table.adf, HandlerCache.bjs ?? (HandlerCache.bjs = new CachedHandler(bbs))));
        handlers.Add(table.aim.sl(), new HandlerEntry(table.aim, HandlerCache.bfs ?? (HandlerCache.bfs = new CachedHandler(avg))));
        handlers.Add(table.ahe.sl(), new HandlerEntry(table.ahe, HandlerCache.bkt ?? (HandlerCache.bkt = new CachedHandler(avb))));
        handlers.Add(table.aje.sl(), new HandlerEntry(table.aje, HandlerCache.bdn ?? (HandlerCache.bdn = new CachedHandler(avz))));
        handlers.Add(table.afu.sl(), new HandlerEntry(table.afu, HandlerCache.bjo ?? (HandlerCache.bjo = new CachedHandler(aue))));
        handlers.Add(table.aev.sl(), new HandlerEntry(table.aev, HandlerCache.bfy ?? (HandlerCache.bfy = new CachedHandler(axm))));
        handlers.Add(table.acu.sl(), new HandlerEntry(table.acu, HandlerCache.bks ?? (HandlerCache.bks = new CachedHandler(auy))));
        handlers.Add(table.aen.sl(), new HandlerEntry(table.aen, HandlerCache.bdd ?? (HandlerCache.bdd = new CachedHandler(ayn))));
        handlers.Add(table.aee.sl(), new HandlerEntry(table.aee, HandlerCache.bfc ?? (HandlerCache.bfc = new CachedHandler(awz))));
        handlers.Add(table.agt.sl(), new HandlerEntry(table.agt, HandlerCache.bgc ?? (HandlerCache.bgc = new CachedHandler(awm))));
        handlers.Add(table.afd.sl(), new HandlerEntry(table.afd, HandlerCache.bhl ?? (HandlerCache.bhl = new CachedHandler(ayf))));
        handlers.Add(table.ahf.sl(), new HandlerEntry(table.ahf, HandlerCache.bgk ?? (HandlerCache.bgk = new CachedHandler(bau))));
        handlers.Add(table.ahk.sl(), new HandlerEntry(table.ahk, HandlerCache.bfr ?? (HandlerCache.bfr = new CachedHandler(auf))));
        handlers.Add(table.air.sl(), new HandlerEntry(table.air, HandlerCache.bdo ?? (HandlerCache.bdo = new CachedHandler(axa))));
        handlers.Add(table.agz.sl(), new HandlerEntry(table.agz, HandlerCache.bix ?? (HandlerCache.bix = new CachedHandler(azx))));
        handlers.Add(table.aju.sl(), new HandlerEntry(table.aju, HandlerCache.bhd ?? (HandlerCache.bhd = new CachedHandler(awb))));
        handlers.Add(table.akf.sl(), new HandlerEntry(table.akf, HandlerCache.bjf ?? (HandlerCache.bjf = new CachedHandler(azq))));
        handlers.Add(table.acm.sl(), new HandlerEntry(table.acm, HandlerCache.ben ?? (HandlerCache.ben = new CachedHandler(auk))));
        handlers.Add(table.afa.sl(), new HandlerEntry(table.afa, HandlerCache.bkm ?? (HandlerCache.bkm = new CachedHandler(bar))));
        // The order of rows does not affect what a lookup returns, since the dictionary is read by
        // key. Reordering changes only which row throws first when two keys collide. It also
        // changes which cache fields are already filled at the moment of such a failure.
        handlers.Add(table.aeu.sl(), new HandlerEntry(table.aeu, HandlerCache.bkg ?? (HandlerCache.bkg = new CachedHandler(awl))));
        handlers.Add(table.aka.sl(), new HandlerEntry(table.aka, HandlerCache.bdm ?? (HandlerCache.bdm = new CachedHandler(awr))));
        handlers.Add(table.ajw.sl(), new HandlerEntry(table.ajw, HandlerCache.bgq ?? (HandlerCache.bgq = new CachedHandler(avk))));
        handlers.Add(table.aew.sl(), new HandlerEntry(table.aew, HandlerCache.bdi ?? (HandlerCache.bdi = new CachedHandler(avl))));
        handlers.Add(table.ajb.sl(), new HandlerEntry(table.ajb, HandlerCache.bit ?? (HandlerCache.bit = new CachedHandler(aww))));
        handlers.Add(table.aji.sl(), new HandlerEntry(table.aji, HandlerCache.beq ?? (HandlerCache.beq = new CachedHandler(avf))));
        handlers.Add(table.afk.sl(), new HandlerEntry(table.afk, HandlerCache.bjx ?? (HandlerCache.bjx = new CachedHandler(auv))));
        handlers.Add(table.afx.sl(), new HandlerEntry(table.afx, HandlerCache.bee ?? (HandlerCache.bee = new CachedHandler(awd))));
        handlers.Add(table.acp.sl(), new HandlerEntry(table.acp, HandlerCache.bhj ?? (HandlerCache.bhj = new CachedHandler(azk))));
        handlers.Add(table.afe.sl(), new HandlerEntry(table.afe, HandlerCache.bgb ?? (HandlerCache.bgb = new CachedHandler(ayt))));
        handlers.Add(table.agb.sl(), new HandlerEntry(table.agb, HandlerCache.bir ?? (HandlerCache.bir = new CachedHandler(axy))));
        handlers.Add(table.aij.sl(), new HandlerEntry(table.aij, HandlerCache.bgi ?? (HandlerCache.bgi = new CachedHandler(bbn))));
        handlers.Add(table.agy.sl(), new HandlerEntry(table.agy, HandlerCache.bft ?? (HandlerCache.bft = new CachedHandler(awc))));
        handlers.Add(table.ajf.sl(), new HandlerEntry(table.ajf, HandlerCache.bik ?? (HandlerCache.bik = new CachedHandler(bao))));
        handlers.Add(table.acn.sl(), new HandlerEntry(table.acn, HandlerCache.bjl ?? (HandlerCache.bjl = new CachedHandler(awf))));
        handlers.Add(table.agp.sl(), new HandlerEntry(table.agp, HandlerCache.bhr ?? (HandlerCache.bhr = new CachedHandler(aup))));
        handlers.Add(table.ags.sl(), new HandlerEntry(table.ags, HandlerCache.bgo ?? (HandlerCache.bgo = new CachedHandler(ayh))));
        handlers.Add(table.agm.sl(), new HandlerEntry(table.agm, HandlerCache.beg ?? (HandlerCache.beg = new CachedHandler(baz))));
        handlers.Add(table.ahu.sl(), new HandlerEntry(table.ahu, HandlerCache.bis ?? (HandlerCache.bis = new CachedHandler(ayv))));
        handlers.Add(table.afz.sl(), new HandlerEntry(table.afz, HandlerCache.bel ?? (HandlerCache.bel = new CachedHandler(bae))));
        handlers.Add(table.ahc.sl(), new HandlerEntry(table.ahc, HandlerCache.beh ?? (HandlerCache.beh = new CachedHandler(bam))));
        handlers.Add(table.ahx.sl(), new HandlerEntry(table.ahx, HandlerCache.beu ?? (HandlerCache.beu = new CachedHandler(axo))));
        handlers.Add(table.aei.sl(), new HandlerEntry(table.aei, HandlerCache.bjm ?? (HandlerCache.bjm = new CachedHandler(ayb))));
        handlers.Add(table.agh.sl(), new HandlerEntry(table.agh, HandlerCache.bhu ?? (HandlerCache.bhu = new CachedHandler(aza))));
        handlers.Add(table.adn.sl(), new HandlerEntry(table.adn, HandlerCache.bfj ?? (HandlerCache.bfj = new CachedHandler(bbt))));
        handlers.Add(table.ada.sl(), new HandlerEntry(table.ada, HandlerCache.bgy ?? (HandlerCache.bgy = new CachedHandler(azf))));
        handlers.Add(table.ack.sl(), new HandlerEntry(table.ack, HandlerCache.bew ?? (HandlerCache.bew = new CachedHandler(awk))));
        handlers.Add(table.adw.sl(), new HandlerEntry(table.adw, HandlerCache.beb ?? (HandlerCache.beb = new CachedHandler(bbc))));
        handlers.Add(table.aef.sl(), new HandlerEntry(table.aef, HandlerCache.bkk ?? (HandlerCache.bkk = new CachedHandler(axd))));
        handlers.Add(table.akk.sl(), new HandlerEntry(table.akk, HandlerCache.bgz ?? (HandlerCache.bgz = new CachedHandler(bbk))));
        handlers.Add(table.adt.sl(), new HandlerEntry(table.adt, HandlerCache.bgd ?? (HandlerCache.bgd = new CachedHandler(awi))));
        handlers.Add(table.aie.sl(), new HandlerEntry(table.aie, HandlerCache.bhq ?? (HandlerCache.bhq = new CachedHandler(avm))));
        handlers.Add(table.akb.sl(), new HandlerEntry(table.akb, HandlerCache.bhm ?? (HandlerCache.bhm = new CachedHandler(awq))));
        handlers.Add(table.afb.sl(), new HandlerEntry(table.afb, HandlerCache.bey ?? (HandlerCache.bey = new CachedHandler(azh))));
        handlers.Add(table.agu.sl(), new HandlerEntry(table.agu, HandlerCache.bgn ?? (HandlerCache.bgn = new CachedHandler(bbz))));
        handlers.Add(table.aet.sl(), new HandlerEntry(table.aet, HandlerCache.bid ?? (HandlerCache.bid = new CachedHandler(bbp))));
        handlers.Add(table.adx.sl(), new HandlerEntry(table.adx, HandlerCache.bga ?? (HandlerCache.bga = new CachedHandler(bbd))));
        handlers.Add(table.afo.sl(), new HandlerEntry(table.afo, HandlerCache.bfl ?? (HandlerCache.bfl = new CachedHandler(azy))));
        handlers.Add(table.aha.sl(), new HandlerEntry(table.aha, HandlerCache.bin ?? (HandlerCache.bin = new CachedHandler(bac))));
        handlers.Add(table.ajd.sl(), new HandlerEntry(table.ajd, HandlerCache.bje ?? (HandlerCache.bje = new CachedHandler(bad))));
        // The right side of ?? is evaluated only while the left side is null. So once bed holds an
        // instance, the `new CachedHandler(bal)` part is skipped entirely: neither the constructor
        // nor its argument expression runs again on later calls. The value of the whole assignment
        // expression is the instance just stored, which is why it can be passed straight into
        // HandlerEntry.
        handlers.Add(table.aiw.sl(), new HandlerEntry(table.aiw, HandlerCache.bed ?? (HandlerCache.bed = new CachedHandler(bal))));
        handlers.Add(table.agx.sl(), new HandlerEntry(table.agx, HandlerCache.bep ?? (HandlerCache.bep = new CachedHandler(bbx))));
        handlers.Add(table.afp.sl(), new HandlerEntry(table.afp, HandlerCache.bfv ?? (HandlerCache.bfv = new CachedHandler(azo))));
        handlers.Add(table.agc.sl(), new HandlerEntry(table.agc, HandlerCache.bjh ?? (HandlerCache.bjh = new CachedHandler(bbm))));
        handlers.Add(table.ais.sl(), new HandlerEntry(table.ais, HandlerCache.bex ?? (HandlerCache.bex = new CachedHandler(axc))));
        handlers.Add(table.acx.sl(), new HandlerEntry(table.acx, HandlerCache.bdr ?? (HandlerCache.bdr = new CachedHandler(aze))));
        handlers.Add(table.afv.sl(), new HandlerEntry(table.afv, HandlerCache.bip ?? (HandlerCache.bip = new CachedHandler(bax))));
        handlers.Add(table.ajm.sl(), new HandlerEntry(table.ajm, HandlerCache.bji ?? (HandlerCache.bji = new CachedHandler(azg))));
        handlers.Add(table.act.sl(), new HandlerEntry(table.act, HandlerCache.bei ?? (HandlerCache.bei = new CachedHandler(bat))));
        handlers.Add(table.ahz.sl(), new HandlerEntry(table.ahz, HandlerCache.beo ?? (HandlerCache.beo = new CachedHandler(azl))));
        handlers.Add(table.afm.sl(), new HandlerEntry(table.afm, HandlerCache.biu ?? (HandlerCache.biu = new CachedHandler(avd))));
        handlers.Add(table.akh.sl(), new HandlerEntry(table.akh, HandlerCache.bfb ?? (HandlerCache.bfb = new CachedHandler(aya))));
        handlers.Add(table.ahq.sl(), new HandlerEntry(table.ahq, HandlerCache.bfx ?? (HandlerCache.bfx = new CachedHandler(ava))));
        handlers.Add(table.acj.sl(), new HandlerEntry(table.acj, HandlerCache.bih ?? (HandlerCache.bih = new CachedHandler(bbl))));
        handlers.Add(table.aco.sl(), new HandlerEntry(table.aco, HandlerCache.bjt ?? (HandlerCache.bjt = new CachedHandler(axe))));
        handlers.Add(table.aec.sl(), new HandlerEntry(table.aec, HandlerCache.bdc ?? (HandlerCache.bdc = new CachedHandler(bbi))));
        handlers.Add(table.aej.sl(), new HandlerEntry(table.aej, HandlerCache.bho ?? (HandlerCache.bho = new CachedHandler(azs))));
        handlers.Add(table.ahl.sl(), new HandlerEntry(table.ahl, HandlerCache.bfn ?? (HandlerCache.bfn = new CachedHandler(bab))));
        handlers.Add(table.ade.sl(), new HandlerEntry(table.ade, HandlerCache.bea ?? (HandlerCache.bea = new CachedHandler(aul))));
        handlers.Add(table.adp.sl(), new HandlerEntry(table.adp, HandlerCache.bhg ?? (HandlerCache.bhg = new CachedHandler(axr))));
        // Apart from the 205 sl() calls and the field reads, the only writes made here are to the
        // HandlerCache fields and to the local dictionary. Those cache writes happen at most once
        // per field for as long as the field stays non-null. The dictionary is the method's own
        // local variable until it is returned.
        handlers.Add(table.acg.sl(), new HandlerEntry(table.acg, HandlerCache.bdw ?? (HandlerCache.bdw = new CachedHandler(azp))));
        handlers.Add(table.aia.sl(), new HandlerEntry(table.aia, HandlerCache.bkh ?? (HandlerCache.bkh = new CachedHandler(ayu))));
        handlers.Add(table.aem.sl(), new HandlerEntry(table.aem, HandlerCache.bjw ?? (HandlerCache.bjw = new CachedHandler(bah))));
        handlers.Add(table.adi.sl(), new HandlerEntry(table.adi, HandlerCache.bhf ?? (HandlerCache.bhf = new CachedHandler(bbb))));
        handlers.Add(table.adu.sl(), new HandlerEntry(table.adu, HandlerCache.bgv ?? (HandlerCache.bgv = new CachedHandler(azu))));
        handlers.Add(table.adq.sl(), new HandlerEntry(table.adq, HandlerCache.bfe ?? (HandlerCache.bfe = new CachedHandler(azv))));
        handlers.Add(table.aer.sl(), new HandlerEntry(table.aer, HandlerCache.bev ?? (HandlerCache.bev = new CachedHandler(axs))));
        handlers.Add(table.ahy.sl(), new HandlerEntry(table.ahy, HandlerCache.bil ?? (HandlerCache.bil = new CachedHandler(azm))));
        handlers.Add(table.afi.sl(), new HandlerEntry(table.afi, HandlerCache.bim ?? (HandlerCache.bim = new CachedHandler(bbo))));
        handlers.Add(table.aiz.sl(), new HandlerEntry(table.aiz, HandlerCache.biy ?? (HandlerCache.biy = new CachedHandler(ayk))));
        handlers.Add(table.adk.sl(), new HandlerEntry(table.adk, HandlerCache.bhs ?? (HandlerCache.bhs = new CachedHandler(ayy))));
        handlers.Add(table.acl.sl(), new HandlerEntry(table.acl, HandlerCache.bkd ?? (HandlerCache.bkd = new CachedHandler(axj))));
        handlers.Add(table.agl.sl(), new HandlerEntry(table.agl, HandlerCache.bie ?? (HandlerCache.bie = new CachedHandler(ayl))));
        handlers.Add(table.afj.sl(), new HandlerEntry(table.afj, HandlerCache.bdf ?? (HandlerCache.bdf = new CachedHandler(avw))));
        handlers.Add(table.aeo.sl(), new HandlerEntry(table.aeo, HandlerCache.bhb ?? (HandlerCache.bhb = new CachedHandler(awe))));
        handlers.Add(table.aiv.sl(), new HandlerEntry(table.aiv, HandlerCache.bjz ?? (HandlerCache.bjz = new CachedHandler(bap))));
        handlers.Add(table.afy.sl(), new HandlerEntry(table.afy, HandlerCache.bdk ?? (HandlerCache.bdk = new CachedHandler(avq))));
        handlers.Add(table.akj.sl(), new HandlerEntry(table.akj, HandlerCache.bfp ?? (HandlerCache.bfp = new CachedHandler(auu))));
        handlers.Add(table.ajp.sl(), new HandlerEntry(table.ajp, HandlerCache.bki ?? (HandlerCache.bki = new CachedHandler(axt))));
        handlers.Add(table.aja.sl(), new HandlerEntry(table.aja, HandlerCache.bez ?? (HandlerCache.bez = new CachedHandler(ayj))));
        // On a second call, assuming every cache field was filled by an earlier complete run, no
        // CachedHandler is constructed at all. The work reduces to 205 sl() calls, 205
        // HandlerEntry constructions and 205 Add calls. The result is a new dictionary object
        // whose keys equal the earlier one's, provided sl() returns the same values for the same
        // table.
        handlers.Add(table.afh.sl(), new HandlerEntry(table.afh, HandlerCache.bjj ?? (HandlerCache.bjj = new CachedHandler(ayx))));
        handlers.Add(table.ads.sl(), new HandlerEntry(table.ads, HandlerCache.bfz ?? (HandlerCache.bfz = new CachedHandler(awx))));
        handlers.Add(table.acy.sl(), new HandlerEntry(table.acy, HandlerCache.bfd ?? (HandlerCache.bfd = new CachedHandler(bby))));
        handlers.Add(table.afs.sl(), new HandlerEntry(table.afs, HandlerCache.bfh ?? (HandlerCache.bfh = new CachedHandler(axz))));
        handlers.Add(table.acv.sl(), new HandlerEntry(table.acv, HandlerCache.bgf ?? (HandlerCache.bgf = new CachedHandler(awv))));
        handlers.Add(table.acz.sl(), new HandlerEntry(table.acz, HandlerCache.bif ?? (HandlerCache.bif = new CachedHandler(bbw))));
        handlers.Add(table.agv.sl(), new HandlerEntry(table.agv, HandlerCache.biv ?? (HandlerCache.biv = new CachedHandler(ban))));
        handlers.Add(table.aeh.sl(), new HandlerEntry(table.aeh, HandlerCache.bgm ?? (HandlerCache.bgm = new CachedHandler(azj))));
        handlers.Add(table.ait.sl(), new HandlerEntry(table.ait, HandlerCache.bkc ?? (HandlerCache.bkc = new CachedHandler(bai))));
        handlers.Add(table.aho.sl(), new HandlerEntry(table.aho, HandlerCache.bko ?? (HandlerCache.bko = new CachedHandler(aux))));
        handlers.Add(table.ach.sl(), new HandlerEntry(table.ach, HandlerCache.bhn ?? (HandlerCache.bhn = new CachedHandler(awj))));
        handlers.Add(table.ake.sl(), new HandlerEntry(table.ake, HandlerCache.bhx ?? (HandlerCache.bhx = new CachedHandler(aut))));
        handlers.Add(table.agj.sl(), new HandlerEntry(table.agj, HandlerCache.bda ?? (HandlerCache.bda = new CachedHandler(azc))));
        handlers.Add(table.ajx.sl(), new HandlerEntry(table.ajx, HandlerCache.bku ?? (HandlerCache.bku = new CachedHandler(aum))));
        handlers.Add(table.aeq.sl(), new HandlerEntry(table.aeq, HandlerCache.bij ?? (HandlerCache.bij = new CachedHandler(ave))));
        handlers.Add(table.adb.sl(), new HandlerEntry(table.adb, HandlerCache.bgh ?? (HandlerCache.bgh = new CachedHandler(awp))));
        handlers.Add(table.ain.sl(), new HandlerEntry(table.ain, HandlerCache.bfm ?? (HandlerCache.bfm = new CachedHandler(aur))));
        handlers.Add(table.agr.sl(), new HandlerEntry(table.agr, HandlerCache.bgp ?? (HandlerCache.bgp = new CachedHandler(baq))));
        handlers.Add(table.ahm.sl(), new HandlerEntry(table.ahm, HandlerCache.bjy ?? (HandlerCache.bjy = new CachedHandler(awh))));
        handlers.Add(table.aih.sl(), new HandlerEntry(table.aih, HandlerCache.bha ?? (HandlerCache.bha = new CachedHandler(awg))));
        // This row is the 174th, so 173 entries are already in the dictionary when its Add runs.
        // If Add throws on a duplicate key here, bhv has still been assigned, because the
        // HandlerEntry argument, and with it the cache assignment, is evaluated before Add checks
        // the key.
        handlers.Add(table.ajq.sl(), new HandlerEntry(table.ajq, HandlerCache.bhv ?? (HandlerCache.bhv = new CachedHandler(bay))));
        handlers.Add(table.aic.sl(), new HandlerEntry(table.aic, HandlerCache.bkf ?? (HandlerCache.bkf = new CachedHandler(azw))));
        handlers.Add(table.ajv.sl(), new HandlerEntry(table.ajv, HandlerCache.bgl ?? (HandlerCache.bgl = new CachedHandler(axw))));
        handlers.Add(table.afg.sl(), new HandlerEntry(table.afg, HandlerCache.bgg ?? (HandlerCache.bgg = new CachedHandler(ays))));
        handlers.Add(table.ahw.sl(), new HandlerEntry(table.ahw, HandlerCache.bfw ?? (HandlerCache.bfw = new CachedHandler(bbh))));
        handlers.Add(table.aig.sl(), new HandlerEntry(table.aig, HandlerCache.bjc ?? (HandlerCache.bjc = new CachedHandler(azi))));
        handlers.Add(table.acq.sl(), new HandlerEntry(table.acq, HandlerCache.bhp ?? (HandlerCache.bhp = new CachedHandler(aud))));
        handlers.Add(table.adh.sl(), new HandlerEntry(table.adh, HandlerCache.bge ?? (HandlerCache.bge = new CachedHandler(bag))));
        handlers.Add(table.agg.sl(), new HandlerEntry(table.agg, HandlerCache.bkq ?? (HandlerCache.bkq = new CachedHandler(avo))));
        handlers.Add(table.aey.sl(), new HandlerEntry(table.aey, HandlerCache.bde ?? (HandlerCache.bde = new CachedHandler(auz))));
        handlers.Add(table.aik.sl(), new HandlerEntry(table.aik, HandlerCache.bgu ?? (HandlerCache.bgu = new CachedHandler(bbr))));
        handlers.Add(table.ahp.sl(), new HandlerEntry(table.ahp, HandlerCache.bkn ?? (HandlerCache.bkn = new CachedHandler(axp))));
        handlers.Add(table.ajs.sl(), new HandlerEntry(table.ajs, HandlerCache.bef ?? (HandlerCache.bef = new CachedHandler(axb))));
        handlers.Add(table.ago.sl(), new HandlerEntry(table.ago, HandlerCache.bdl ?? (HandlerCache.bdl = new CachedHandler(avs))));
        handlers.Add(table.acr.sl(), new HandlerEntry(table.acr, HandlerCache.bgt ?? (HandlerCache.bgt = new CachedHandler(ayp))));
        handlers.Add(table.acs.sl(), new HandlerEntry(table.acs, HandlerCache.bdv ?? (HandlerCache.bdv = new CachedHandler(avv))));
        handlers.Add(table.ajr.sl(), new HandlerEntry(table.ajr, HandlerCache.bgj ?? (HandlerCache.bgj = new CachedHandler(aye))));
        handlers.Add(table.ahj.sl(), new HandlerEntry(table.ahj, HandlerCache.bjv ?? (HandlerCache.bjv = new CachedHandler(avp))));
        handlers.Add(table.aiq.sl(), new HandlerEntry(table.aiq, HandlerCache.bkr ?? (HandlerCache.bkr = new CachedHandler(ayc))));
        handlers.Add(table.aep.sl(), new HandlerEntry(table.aep, HandlerCache.bju ?? (HandlerCache.bju = new CachedHandler(baj))));
        handlers.Add(table.agf.sl(), new HandlerEntry(table.agf, HandlerCache.bja ?? (HandlerCache.bja = new CachedHandler(ayz))));
        handlers.Add(table.ajn.sl(), new HandlerEntry(table.ajn, HandlerCache.bjd ?? (HandlerCache.bjd = new CachedHandler(azb))));
        handlers.Add(table.akl.sl(), new HandlerEntry(table.akl, HandlerCache.bdz ?? (HandlerCache.bdz = new CachedHandler(ayw))));
        handlers.Add(table.aix.sl(), new HandlerEntry(table.aix, HandlerCache.bdp ?? (HandlerCache.bdp = new CachedHandler(azr))));
        handlers.Add(table.ahh.sl(), new HandlerEntry(table.ahh, HandlerCache.biw ?? (HandlerCache.biw = new CachedHandler(ayd))));
        handlers.Add(table.agn.sl(), new HandlerEntry(table.agn, HandlerCache.bgx ?? (HandlerCache.bgx = new CachedHandler(axn))));
        handlers.Add(table.aii.sl(), new HandlerEntry(table.aii, HandlerCache.bhz ?? (HandlerCache.bhz = new CachedHandler(bbq))));
        handlers.Add(table.ahr.sl(), new HandlerEntry(table.ahr, HandlerCache.bjb ?? (HandlerCache.bjb = new CachedHandler(avh))));
        handlers.Add(table.aft.sl(), new HandlerEntry(table.aft, HandlerCache.bdy ?? (HandlerCache.bdy = new CachedHandler(axg))));
        handlers.Add(table.ako.sl(), new HandlerEntry(table.ako, HandlerCache.bhw ?? (HandlerCache.bhw = new CachedHandler(avj))));
        handlers.Add(table.akg.sl(), new HandlerEntry(table.akg, HandlerCache.bem ?? (HandlerCache.bem = new CachedHandler(axi))));
        // When this final Add succeeds, the dictionary holds exactly 205 entries, one per row
        // above. If any row had thrown, the method would not have reached this row or the return
        // below.
        handlers.Add(table.ajl.sl(), new HandlerEntry(table.ajl, HandlerCache.bdh ?? (HandlerCache.bdh = new CachedHandler(azz))));
        // The dictionary is returned as the caller's only reference, because the method stores it
        // nowhere else. Every call builds a new dictionary, while the CachedHandler instances
        // inside the entries are the static ones shared across calls.
        return handlers;
    }

    #endregion
}
