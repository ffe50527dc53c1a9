<?xml version="1.0" encoding="utf-8"?>
<!-- The example's Issuu template: the picked document through IssuuXsltExtensions. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:issuu="urn:Issuu" exclude-result-prefixes="issuu">
  <xsl:output method="xml" indent="yes" omit-xml-declaration="yes" />
  <xsl:param name="dtdid" />
  <xsl:param name="id" />
  <xsl:template match="/">
    <div class="issuu">
      <xsl:copy-of select="issuu:GetDocument($dtdid, $id)" />
      <ul>
        <xsl:for-each select="issuu:GetPublicDocuments($dtdid)/Document">
          <li><xsl:value-of select="Title" /></li>
        </xsl:for-each>
      </ul>
      <xsl:value-of select="issuu:GetEmbedCode($dtdid, $id, '600px', '400px')" disable-output-escaping="yes" />
    </div>
  </xsl:template>
</xsl:stylesheet>
